using System.Collections.Generic;
using SketchChim.Menus;

namespace SketchChim.SCViewData
{
    public static class ViewList
    {
        /// <summary>
        /// These names match the ViewType members Grundriss and Aufriss.
        /// </summary>
        public static readonly List<string> MViews = new List<string>(new string[] { "Grundriss", "Aufriss" });
        //INVISIBLE corresponds with the type of SCBPart with the same name
        public static readonly List<string> AppearanceTypes = new List<string>(new string[] { "ON_PROPERTYVIEW", "ON_GROUNDPLAN", "ON_FRONTVIEW", "INVISIBLE" });
    }
}
