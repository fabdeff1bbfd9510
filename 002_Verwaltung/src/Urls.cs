/*
 * Holds the web addresses the application opens as static fields. Most are built from one shared
 * base address.
 */
namespace Verwaltung
{
    public class Urls
    {
        /// <summary>
        /// Must stay above the fields that use it, because static initializers run in textual
        /// order.
        /// </summary>
        private static string baseUrl = "https://invoicetools.example/produkte/zugferd-invoice-extractor/";
        public static string Product = baseUrl;
        public static string Order = baseUrl + "bestellen.aspx";
        public static string EULA = baseUrl + "eula.aspx";
        public static string Help = baseUrl + "online-hilfe.aspx";
        public static string Download = baseUrl + "download.aspx";
        public static string OtherProducts = "https://invoicetools.example/produkte/uebersicht.aspx";
        public static string Support = "https://invoicetools.example/kontakt-produktsupport.aspx";
    }
}
