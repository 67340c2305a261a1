/*
 * Reads an HTML file embedded in the assembly as a resource and keeps its text in FileText.
 */
using System.IO;
using System.Reflection;
using Xamarin.Forms;
namespace SketchChim.Htmls
{
    public class HtmlHelper
    {
        private string filename { get; set; }
        public string FileText { get; set; }
        public static string GOOGLE_API_KEY = "YOUR_GOOGLE_API_KEY";
        public static string HERE_API_KEY = "YOUR_HERE_API_KEY";

        /// <summary>
        /// Loads only for a non-empty name; otherwise FileText stays null.
        /// </summary>
        public HtmlHelper(string file)
        {
            if (file != null)
            {
                filename = @file;
                if (!string.IsNullOrEmpty(filename))
                {
                    LoadLocalHtml();
                }
            }   
        }

        /// <summary>
        /// The resource id is "SketchChim.Htmls." plus the file name, so map.html resolves to
        /// SketchChim.Htmls.map.html.
        /// </summary>
        public void LoadLocalHtml()
        {
            var assembly = GetType().GetTypeInfo().Assembly;
            string resourceid="SketchChim.Htmls."+filename;
            using (Stream stream = assembly.GetManifestResourceStream(resourceid))
            {
                StreamReader reader = new StreamReader(stream);
                FileText = reader.ReadToEnd();
            }

        }



    }
}
