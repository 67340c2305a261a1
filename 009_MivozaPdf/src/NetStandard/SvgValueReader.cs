/*
 * Turns SVG attribute and style text into numbers, colours, pens, brushes, matrices and referenced
 * nodes for the drawing code. Property lookup runs through OwnValue, which tries an element's
 * parsed style, then its attribute, then the document's CSS rules by id, class and element name.
 * GetProperty repeats that up the parent chain for names in InheritedProperties. Paints flow from
 * GetPenAndBrush through ParsePaint to ParseColor, and url() references are resolved by FindById,
 * which searches from the tree's root. Lengths become CSS pixels at 96 per inch, and every number
 * is parsed with the invariant culture, so a comma never acts as a decimal point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf.Core.Xml;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads SVG presentation values for PdfSvgDrawing: lengths, inherited properties (style
    /// attribute, attribute, CSS rule, then the parent elements), paints, transforms, references
    /// to other elements and the elliptical arc parameters.
    /// </summary>
    internal static class SvgValueReader
    {
        /// <summary>
        /// Properties that an element takes from its parent when it does not set them.
        /// </summary>
        private static readonly HashSet<string> InheritedProperties = new HashSet<string>
        {
            "fill", "fill-rule", "fill-opacity", "stroke", "stroke-width", "stroke-linecap", "stroke-linejoin",
            "stroke-miterlimit", "stroke-dasharray", "stroke-dashoffset", "stroke-opacity", "clip-rule",
            "font-size", "font-family", "font-style", "font-weight", "text-anchor", "text-decoration", "color",
        };

        /// <summary>
        /// Keys are matched without regard to case, so "Red" and "RED" both find red. Each value is
        /// 0xRRGGBB, split into bytes by shifting in ParseColor.
        /// </summary>
        private static readonly Dictionary<string, int> NamedColors = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "black", 0x000000 }, { "silver", 0xC0C0C0 }, { "gray", 0x808080 }, { "grey", 0x808080 },
            { "white", 0xFFFFFF }, { "maroon", 0x800000 }, { "red", 0xFF0000 }, { "purple", 0x800080 },
            { "fuchsia", 0xFF00FF }, { "magenta", 0xFF00FF }, { "green", 0x008000 }, { "lime", 0x00FF00 },
            { "olive", 0x808000 }, { "yellow", 0xFFFF00 }, { "navy", 0x000080 }, { "blue", 0x0000FF },
            { "teal", 0x008080 }, { "aqua", 0x00FFFF }, { "cyan", 0x00FFFF }, { "orange", 0xFFA500 },
            { "brown", 0xA52A2A }, { "pink", 0xFFC0CB }, { "gold", 0xFFD700 }, { "violet", 0xEE82EE },
            { "indigo", 0x4B0082 }, { "darkgray", 0xA9A9A9 }, { "darkgrey", 0xA9A9A9 }, { "lightgray", 0xD3D3D3 },
            { "lightgrey", 0xD3D3D3 }, { "darkred", 0x8B0000 }, { "darkgreen", 0x006400 }, { "darkblue", 0x00008B },
            { "lightblue", 0xADD8E6 }, { "lightgreen", 0x90EE90 }, { "steelblue", 0x4682B4 }, { "skyblue", 0x87CEEB },
            { "orangered", 0xFF4500 }, { "tomato", 0xFF6347 }, { "coral", 0xFF7F50 }, { "salmon", 0xFA8072 },
            { "khaki", 0xF0E68C }, { "beige", 0xF5F5DC }, { "tan", 0xD2B48C }, { "chocolate", 0xD2691E },
            { "crimson", 0xDC143C }, { "turquoise", 0x40E0D0 }, { "royalblue", 0x4169E1 }, { "dimgray", 0x696969 },
            { "dimgrey", 0x696969 }, { "whitesmoke", 0xF5F5F5 }, { "gainsboro", 0xDCDCDC }, { "ivory", 0xFFFFF0 },
        };

        /// <summary>
        /// Returns the length the attribute gives, in user units, or defaultValue when it is
        /// missing or not a number. A percentage gives its number.
        /// </summary>
        internal static double GetLength(XmlNode node, XmlName name, double defaultValue)
        {
            // The percent flag is discarded, so "50%" simply yields 50.
            bool percent;
            return GetLength(node, name, defaultValue, out percent);
        }

        /// <summary>
        /// As GetLength above; percent tells whether the value was a percentage (then the
        /// number itself is returned, 50 for "50%").
        /// </summary>
        internal static double GetLength(XmlNode node, XmlName name, double defaultValue, out bool percent)
        {
            percent = false;
            string value;
            // The attribute is checked before the style here, the reverse of OwnValue. Neither CSS
            // rules nor parent elements are consulted for lengths.
            if (!node.Attributes.TryGetValue(name, out value))
            {
                Dictionary<string, string> style = node.Style;
                if (style == null || !style.TryGetValue(name.Value, out value))
                {
                    return defaultValue;
                }
            }

            value = value.Trim();
            // ParseLength leaves "%" to its default case, so "50%" returns 50 with percent set to
            // true. Scaling against a reference size is left to the caller.
            if (value.EndsWith("%", StringComparison.Ordinal))
            {
                percent = true;
            }
            return ParseLength(value, defaultValue);
        }

        /// <summary>
        /// Parses a length with an optional unit (px, pt, pc, mm, cm, in, em, %) into user units
        /// (CSS pixels), or returns defaultValue.
        /// </summary>
        internal static double ParseLength(string value, double defaultValue)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            value = value.Trim();
            int end = 0;
            // The loop takes the longest numeric prefix. An 'e' counts only when a digit or '-'
            // follows it, so "1e3px" keeps "1e3" with unit "px". In "2em" the scan stops at 'e'
            // because 'm' follows it, and the unit becomes "em".
            while (end < value.Length && (char.IsDigit(value[end]) || value[end] == '.' || value[end] == '-' || value[end] == '+' ||
                ((value[end] == 'e' || value[end] == 'E') && end + 1 < value.Length && (char.IsDigit(value[end + 1]) || value[end + 1] == '-'))))
            {
                end++;
            }

            double number;
            // An empty prefix, or one such as "-" or "1.2.3" that does not parse, gives
            // defaultValue.
            if (end == 0 || !double.TryParse(value.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return defaultValue;
            }

            // Units are converted at 96 pixels per inch, so "12pt" gives 12 * 96 / 72 = 16. em is
            // taken as 16 and ex as 8, with no font consulted. "px", "%" and unknown units return
            // the bare number.
            switch (value.Substring(end).Trim().ToLowerInvariant())
            {
                case "pt": return number * 96.0 / 72.0;
                case "pc": return number * 16.0;
                case "mm": return number * 96.0 / 25.4;
                case "cm": return number * 96.0 / 2.54;
                case "in": return number * 96.0;
                case "em": return number * 16.0;
                case "ex": return number * 8.0;
                default: return number;
            }
        }

        /// <summary>
        /// Returns the value of a presentation property: the style attribute first, then the
        /// attribute, then a CSS rule for the element's id, classes or name; inherited properties
        /// are then looked up on the parents. Returns "" when it is not set anywhere.
        /// </summary>
        internal static string GetProperty(XmlNode node, XmlName name)
        {
            // The walk goes from the element to its parents. A non-inherited property stops after
            // its first node unless that node says "inherit". For example, fill unset on a rect
            // but "red" on its parent g gives "red", while an unset non-inherited property gives
            // "".
            bool inherited = InheritedProperties.Contains(name.Value);
            for (XmlNode current = node; current != null; current = current.ParentNode)
            {
                string value = OwnValue(current, name);
                if (value != null && value != "inherit")
                {
                    return value;
                }
                if (!inherited && value != "inherit")
                {
                    break;
                }
            }
            return "";
        }

        /// <summary>
        /// Makes the pen and brush for the element's stroke and fill. A missing fill is black, a
        /// missing stroke none; "none" gives null. A gradient or pattern reference paints with
        /// its first stop colour. bounds is the element's bounding box.
        /// </summary>
        internal static void GetPenAndBrush(XmlNode node, XmlName strokeName, XmlName fillName, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
        {
            pen = null;
            brush = null;

            string fill = GetProperty(node, fillName);
            // An unset fill paints black. "none", "transparent" or an unrecognised colour makes
            // ParsePaint return null, and then no brush is made.
            PdfColor fillColor = fill.Length == 0 ? new PdfRgbColor(0, 0, 0) : ParsePaint(node, fill);
            if (fillColor != null)
            {
                brush = new PdfBrush(fillColor);
            }

            string stroke = GetProperty(node, strokeName);
            // An unset stroke means no pen, so the line width, cap, join, miter and dash values
            // below are read only when a stroke colour was found.
            PdfColor strokeColor = stroke.Length == 0 ? null : ParsePaint(node, stroke);
            if (strokeColor != null)
            {
                // stroke-width goes through ParseLength with a default of 1, so units are
                // converted and a percentage gives its bare number.
                double width = ParseLength(GetProperty(node, new XmlName("stroke-width")), 1);
                pen = new PdfPen(strokeColor, width);

                // Only "round" and "square" (and "round" and "bevel" for joins) change the pen.
                // Any other value leaves the PdfPen default in place.
                switch (GetProperty(node, new XmlName("stroke-linecap")))
                {
                    case "round": pen.LineCap = PdfLineCap.Round; break;
                    case "square": pen.LineCap = PdfLineCap.Square; break;
                }

                switch (GetProperty(node, new XmlName("stroke-linejoin")))
                {
                    case "round": pen.LineJoin = PdfLineJoin.Round; break;
                    case "bevel": pen.LineJoin = PdfLineJoin.Bevel; break;
                }

                string miter = GetProperty(node, new XmlName("stroke-miterlimit"));
                if (miter.Length > 0)
                {
                    // The miter limit goes through ParseLength too, so an unparsable value falls
                    // back to 4.
                    pen.MiterLimit = ParseLength(miter, 4);
                }

                string dashes = GetProperty(node, new XmlName("stroke-dasharray"));
                if (dashes.Length > 0 && dashes != "none")
                {
                    // Dash lengths are plain numbers from ParseNumbers. A part carrying a unit,
                    // such as "5px", fails to parse and is dropped, and an empty result leaves the
                    // pen solid.
                    double[] pattern = ParseNumbers(dashes);
                    if (pattern.Length > 0)
                    {
                        pen.DashPattern = pattern;
                        // The dash offset is read only when a dash pattern was set, with a default
                        // of 0.
                        pen.DashOffset = ParseLength(GetProperty(node, new XmlName("stroke-dashoffset")), 0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the element that the attribute's url(#id) names, or null.
        /// </summary>
        internal static XmlNode GetUrlReference(XmlNode node, XmlName name)
        {
            // Only the element's own value is used, with no inheritance from parents.
            string value = OwnValue(node, name);
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return FindById(node, ReferenceId(value));
        }

        /// <summary>
        /// Returns the element that the href attribute ("#id") names, or null.
        /// </summary>
        internal static XmlNode GetHrefReference(XmlNode node, XmlName name)
        {
            string value;
            // The given name is tried first, then a plain "href" attribute, so either form of the
            // link finds the target.
            if (!node.Attributes.TryGetValue(name, out value) && !node.Attributes.TryGetValue(new XmlName("href"), out value))
            {
                return null;
            }
            return FindById(node, ReferenceId(value));
        }

        /// <summary>
        /// Parses the transform attribute (matrix, translate, scale, rotate, skewX, skewY; the
        /// rightmost applies first) into one matrix, or returns null when there is none.
        /// </summary>
        internal static PdfMatrix GetTransform(XmlNode node, XmlName name)
        {
            string value;
            if (!node.Attributes.TryGetValue(name, out value) || string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            List<PdfMatrix> parts = new List<PdfMatrix>();
            int position = 0;
            // Each pass takes one "name(args)" group. The name is the text between the previous
            // ')' and this '(', stripped of spaces, commas and line breaks. Unknown names and
            // groups with too few numbers add nothing, and parsing stops at the first '(' without
            // a matching ')'.
            while (position < value.Length)
            {
                int open = value.IndexOf('(', position);
                if (open < 0)
                {
                    break;
                }
                int close = value.IndexOf(')', open);
                if (close < 0)
                {
                    break;
                }
                string kind = value.Substring(position, open - position).Trim(' ', ',', '\t', '\r', '\n');
                double[] a = ParseNumbers(value.Substring(open + 1, close - open - 1));
                position = close + 1;

                PdfMatrix m = null;
                switch (kind)
                {
                    case "matrix":
                        if (a.Length >= 6)
                        {
                            m = new PdfMatrix(a[0], a[1], a[2], a[3], a[4], a[5]);
                        }
                        break;
                    case "translate":
                        if (a.Length >= 1)
                        {
                            // A single argument translates along x only, so translate(5) becomes
                            // tx 5, ty 0.
                            m = new PdfMatrix(1, 0, 0, 1, a[0], a.Length > 1 ? a[1] : 0);
                        }
                        break;
                    case "scale":
                        if (a.Length >= 1)
                        {
                            // A single argument scales both axes uniformly, so scale(2) becomes a
                            // = d = 2.
                            m = new PdfMatrix(a[0], 0, 0, a.Length > 1 ? a[1] : a[0], 0, 0);
                        }
                        break;
                    case "rotate":
                        if (a.Length >= 1)
                        {
                            m = new PdfMatrix();
                            // With three arguments the rotation is about the point (a[1], a[2]).
                            // It is built by moving that point, rotating and moving back on the
                            // same matrix.
                            if (a.Length >= 3)
                            {
                                m.Translate(a[1], a[2]);
                                m.Rotate(a[0]);
                                m.Translate(-a[1], -a[2]);
                            }
                            else
                            {
                                m.Rotate(a[0]);
                            }
                        }
                        break;
                    case "skewX":
                        if (a.Length >= 1)
                        {
                            // The angle is in degrees and becomes its tangent, so skewX(45) puts 1
                            // in the c slot.
                            m = new PdfMatrix(1, 0, Math.Tan(a[0] * Math.PI / 180), 1, 0, 0);
                        }
                        break;
                    case "skewY":
                        if (a.Length >= 1)
                        {
                            m = new PdfMatrix(1, Math.Tan(a[0] * Math.PI / 180), 0, 1, 0, 0);
                        }
                        break;
                }
                if (m != null)
                {
                    parts.Add(m);
                }
            }

            if (parts.Count == 0)
            {
                return null;
            }

            // With row vectors the transform applied first stands on the left.
            PdfMatrix result = parts[parts.Count - 1];
            // The loop starts from the rightmost part and multiplies each earlier part on its
            // right. For "translate(10,0) scale(2)" the result is Product(scale, translate), which
            // sends the point (1,0) to (2,0) and then to (12,0).
            for (int i = parts.Count - 2; i >= 0; i--)
            {
                result = PdfMatrix.Product(result, parts[i]);
            }
            return result;
        }

        /// <summary>
        /// Converts an SVG arc from its end points to centre form (SVG 1.1 implementation notes,
        /// F.6.5 and F.6.6). Returns rx, ry (enlarged when too small), cx, cy, the start angle and
        /// the sweep, both in degrees in the unrotated ellipse.
        /// </summary>
        internal static double[] ArcToCenter(PdfPoint start, PdfPoint end, double radiusX, double radiusY, double xAxisRotation, bool largeArcFlag, bool sweepFlag)
        {
            // Negative radii are treated as their absolute values, and the rotation angle is
            // converted from degrees to radians.
            double rx = Math.Abs(radiusX);
            double ry = Math.Abs(radiusY);
            double phi = xAxisRotation * Math.PI / 180;
            double cos = Math.Cos(phi);
            double sin = Math.Sin(phi);

            double dx = (start.X - end.X) / 2;
            double dy = (start.Y - end.Y) / 2;
            // The half-difference of the end points is rotated into the ellipse's own axes, giving
            // the point (x1, y1) that the remaining steps work with.
            double x1 = cos * dx + sin * dy;
            double y1 = -sin * dx + cos * dy;

            // A lambda above 1 means the radii cannot span the two end points, so both radii grow
            // by sqrt(lambda). For rx = ry = 1 from (0,0) to (4,0): x1 = -2, lambda = 4, and the
            // radii become 2.
            double lambda = (x1 * x1) / (rx * rx) + (y1 * y1) / (ry * ry);
            if (lambda > 1)
            {
                rx *= Math.Sqrt(lambda);
                ry *= Math.Sqrt(lambda);
            }

            double numerator = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
            double denominator = rx * rx * y1 * y1 + ry * ry * x1 * x1;
            // The Max(0, …) guard keeps rounding error from producing a negative square root. When
            // the end points coincide the denominator is 0 and the coefficient becomes 0. In the
            // example above the numerator is 16 - 0 - 16 = 0, which places the centre at the
            // midpoint (2,0).
            double coefficient = denominator == 0 ? 0 : Math.Sqrt(Math.Max(0, numerator / denominator));
            // Choosing the negative root when both flags are equal selects which of the two
            // possible centres is used.
            if (largeArcFlag == sweepFlag)
            {
                coefficient = -coefficient;
            }

            double cx1 = coefficient * rx * y1 / ry;
            double cy1 = -coefficient * ry * x1 / rx;
            double cx = cos * cx1 - sin * cy1 + (start.X + end.X) / 2;
            double cy = sin * cx1 + cos * cy1 + (start.Y + end.Y) / 2;

            double ux = (x1 - cx1) / rx;
            double uy = (y1 - cy1) / ry;
            double vx = (-x1 - cx1) / rx;
            double vy = (-y1 - cy1) / ry;

            double startAngle = Math.Atan2(uy, ux) * 180 / Math.PI;
            double sweep = (Math.Atan2(vy, vx) - Math.Atan2(uy, ux)) * 180 / Math.PI;
            // In C#, % keeps the sign of the dividend, so the two branches force the sign to
            // follow sweepFlag. In the example above the start angle is 180 and the raw sweep is
            // -180; with sweepFlag set, the sweep becomes 180.
            sweep %= 360;
            if (!sweepFlag && sweep > 0)
            {
                sweep -= 360;
            }
            else if (sweepFlag && sweep < 0)
            {
                sweep += 360;
            }

            return new double[] { rx, ry, cx, cy, startAngle, sweep };
        }

        /// <summary>
        /// The property as the element itself sets it (style, attribute, CSS rule), or null.
        /// </summary>
        private static string OwnValue(XmlNode node, XmlName name)
        {
            // Text nodes carry no properties, so the lookup ends here with null.
            if (node.Type == XmlNodeType.Text)
            {
                return null;
            }

            string value;
            Dictionary<string, string> style = node.Style;
            // Values from the style and from the attribute are trimmed. The CSS lookup below runs
            // only when neither sets the property, trying the id rule, then the class rules, then
            // the element-name rule.
            if (style != null && style.TryGetValue(name.Value, out value))
            {
                return value.Trim();
            }
            if (node.Attributes.TryGetValue(name, out value))
            {
                return value.Trim();
            }

            Dictionary<string, Dictionary<string, string>> css = node.Document != null ? node.Document.Css : null;
            if (css != null && css.Count > 0)
            {
                string id;
                if (node.Attributes.TryGetValue(new XmlName("id"), out id) && TryRule(css, "#" + id, name.Value, out value))
                {
                    return value;
                }
                string classes;
                if (node.Attributes.TryGetValue(new XmlName("class"), out classes))
                {
                    // Classes are split on spaces only. The first class that has a matching rule
                    // wins, with ".cls" tried before "name.cls".
                    foreach (string cls in classes.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (TryRule(css, "." + cls, name.Value, out value) || TryRule(css, node.Name.Value + "." + cls, name.Value, out value))
                        {
                            return value;
                        }
                    }
                }
                if (TryRule(css, node.Name.Value, name.Value, out value))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// css maps a selector to its property dictionary, and a value is found only when both
        /// lookups succeed.
        /// </summary>
        private static bool TryRule(Dictionary<string, Dictionary<string, string>> css, string selector, string property, out string value)
        {
            Dictionary<string, string> rule;
            if (css.TryGetValue(selector, out rule) && rule.TryGetValue(property, out value))
            {
                value = value.Trim();
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// A colour for a paint value, or null for "none" or an unknown value.
        /// </summary>
        private static PdfColor ParsePaint(XmlNode node, string paint)
        {
            // A null result means nothing is painted; GetPenAndBrush then creates no brush or no
            // pen.
            if (paint == "none" || paint == "transparent")
            {
                return null;
            }
            if (paint == "currentColor")
            {
                // currentColor takes the inherited color property. It falls back to black when
                // that is unset or is itself "currentColor", which stops the recursion from
                // looping.
                string color = GetProperty(node, new XmlName("color"));
                return color.Length == 0 || color == "currentColor" ? new PdfRgbColor(0, 0, 0) : ParsePaint(node, color);
            }
            if (paint.StartsWith("url(", StringComparison.Ordinal))
            {
                // A gradient or pattern is reduced to the stop-color of its first stop child,
                // using that stop's own value only. A stop without stop-color gives black.
                XmlNode target = FindById(node, ReferenceId(paint));
                if (target != null)
                {
                    foreach (XmlNode child in target.ChildNodes)
                    {
                        if (child.Type != XmlNodeType.Text && child.Name.LocalName == "stop")
                        {
                            string stopColor = OwnValue(child, new XmlName("stop-color"));
                            return ParsePaint(child, string.IsNullOrEmpty(stopColor) ? "black" : stopColor);
                        }
                    }
                }
                // A fallback colour may follow the reference: url(#id) red.
                int close = paint.IndexOf(')');
                // A fallback is used only when the reference cannot be resolved to a stop. Without
                // a fallback the paint is black.
                string fallback = close > 0 ? paint.Substring(close + 1).Trim() : "";
                return fallback.Length > 0 ? ParsePaint(node, fallback) : new PdfRgbColor(0, 0, 0);
            }
            return ParseColor(paint);
        }

        private static PdfColor ParseColor(string value)
        {
            int rgb;
            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                // Three hex digits are doubled, so "#f80" becomes "ff8800". Any length other than
                // 3 or 6, or non-hex text, gives null.
                string hex = value.Substring(1);
                if (hex.Length == 3)
                {
                    hex = new string(new[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
                }
                if (hex.Length == 6 && int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                {
                    // Each byte cast keeps the low 8 bits of the shifted value, so 0xFF8800
                    // becomes 255, 136, 0.
                    return new PdfRgbColor((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
                }
                return null;
            }
            if (value.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
            {
                int open = value.IndexOf('(');
                int close = value.IndexOf(')');
                if (open < 0 || close < open)
                {
                    return null;
                }
                // The parts are split on commas and spaces, and only the first three are used, so
                // a fourth alpha value is ignored.
                string[] parts = value.Substring(open + 1, close - open - 1).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 3)
                {
                    return null;
                }
                byte[] c = new byte[3];
                for (int i = 0; i < 3; i++)
                {
                    string part = parts[i].Trim();
                    double number;
                    bool percent = part.EndsWith("%", StringComparison.Ordinal);
                    // If a part fails to parse, number is set to 0, so that channel becomes 0.
                    double.TryParse(percent ? part.TrimEnd('%') : part, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                    if (percent)
                    {
                        // A percentage is scaled to 0..255, so 50% gives 127.5, and Math.Round
                        // makes it 128. The result is then clamped before the byte cast.
                        number = number * 255 / 100;
                    }
                    c[i] = (byte)Math.Max(0, Math.Min(255, Math.Round(number)));
                }
                return new PdfRgbColor(c[0], c[1], c[2]);
            }
            // Any value that is not a hex colour, an rgb form or a name in NamedColors gives null.
            if (NamedColors.TryGetValue(value, out rgb))
            {
                return new PdfRgbColor((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
            }
            return null;
        }

        private static double[] ParseNumbers(string text)
        {
            List<double> numbers = new List<double>();
            // The text is split on commas and whitespace, and parts that do not parse are dropped,
            // so "5,x,3" gives [5, 3].
            foreach (string part in text.Split(new[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double number;
                if (double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    numbers.Add(number);
                }
            }
            return numbers.ToArray();
        }

        /// <summary>
        /// The id in "#id" or "url(#id)" (quotes allowed).
        /// </summary>
        private static string ReferenceId(string value)
        {
            value = value.Trim();
            if (value.StartsWith("url(", StringComparison.Ordinal))
            {
                int close = value.IndexOf(')');
                // The text between "url(" and the first ')' is taken and any quotes are removed,
                // so url('#a') gives "#a" and then "a". Without a ')' the rest of the string is
                // used.
                value = value.Substring(4, (close > 4 ? close : value.Length) - 4).Trim().Trim('\'', '"');
            }
            return value.StartsWith("#", StringComparison.Ordinal) ? value.Substring(1) : value;
        }

        private static XmlNode FindById(XmlNode node, string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            // The search climbs to the root first, so it covers the whole document and not only
            // the element's own subtree.
            XmlNode root = node;
            while (root.ParentNode != null)
            {
                root = root.ParentNode;
            }
            return FindIn(root, new XmlName("id"), id);
        }

        private static XmlNode FindIn(XmlNode node, XmlName idName, string id)
        {
            string value;
            // The search is depth-first in document order and returns the first match, so with
            // duplicate ids the earliest element wins.
            if (node.Type != XmlNodeType.Text && node.Attributes.TryGetValue(idName, out value) && value == id)
            {
                return node;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                XmlNode found = FindIn(child, idName, id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
