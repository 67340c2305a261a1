/*
 * Holds a color as a text string, which is the only member written to JSON, plus a cached
 * SkiaSharp color parsed from it. SetColor parses at once, but deserialization fills only the
 * string, so GetSKColor parses it lazily while the cache still equals SKColor.Empty. The channel
 * properties, Equals(SCColor), == and the hash all read through GetSKColor, so they compare parsed
 * values rather than the text.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;

namespace SketchChim.SCProperties.Color
{
    public class SCColor : IEquatable<SCColor>
    {
        #region JSON対応

        /// <summary>
        /// The attribute makes this private field serialize; the channel properties are excluded,
        /// so this string is all that goes to JSON.
        /// </summary>
        [JsonProperty]
        private string strColor;
        [JsonIgnore]
        public byte A { get => GetSKColor().Alpha; }    //alpha　値（0～255）。
        [JsonIgnore]
        public byte R { get => GetSKColor().Red; }    //赤色成分の値（0～255）。
        [JsonIgnore]
        public byte G { get => GetSKColor().Green; }    //緑色成分の値（0～255）。
        [JsonIgnore]
        public byte B { get => GetSKColor().Blue; }    //青色コンポーネントの値（0～255）。

        public string GetColor()
        {
            return this.strColor;
        }

        public void SetColor(string strcolor)
        {
            strColor = strcolor;
            // SKColor.Parse throws on text it cannot read, so a bad string fails here rather than
            // later.
            color = SKColor.Parse(this.strColor);
        }

        public SKColor GetSKColor()
        {
            // A string that parses to transparent black also leaves the cache equal to Empty, so
            // it is parsed again on every call.
            if (this.color.Equals(SKColor.Empty))
            {
                SKColor.TryParse(this.strColor, out this.color);
            }

            return this.color;
        }

        public bool Equals(SCColor other)
        {
            // "#FF0000" and "#FFFF0000" both parse to opaque red, so they count as equal here.
            if (this.GetSKColor() == other.GetSKColor())
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Private and unmarked, so JSON skips it; SetColor or GetSKColor fills it.
        /// </summary>
        private SKColor color;


        [JsonConstructor]   //JSONデシリアライズに使われる
        public SCColor()
        {
        }

        /// <summary>
        /// initcolor で初期化する
        /// </summary>
        public SCColor(string initcolor)
        {
            this.SetColor(initcolor);
        }

        /// <summary>
        /// operator ==
        /// </summary>
        public static bool operator ==(SCColor lhs, SCColor rhs)
        {

            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }

                // 右辺だけが null だから false
                return false;
            }

            // 左辺は null じゃないし、右辺が null なら等しくないと考えられるから false
            if (rhs is null)
            {
                return false;
            }

            return lhs.Equals(rhs);
        }

        /// <summary>
        ///  operator !=
        /// </summary>
        public static bool operator !=(SCColor lhs, SCColor rhs) => !(lhs == rhs);

        /// <summary>
        /// Hashing the parsed color keeps the hash in line with Equals(SCColor).
        /// </summary>
        public override int GetHashCode() => this.GetSKColor().GetHashCode();

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Eight hex digits are alpha then RGB, so alpha 0x22 is 34 of 255; each access builds a
        /// new instance.
        /// </summary>
        public static SCColor SCRed => new SCColor("#22FF0000");
        public static SCColor SCYellow => new SCColor("#22FFFF00");
        public static SCColor SCGreen => new SCColor("#2200FF00");
        public static SCColor SCOrange => new SCColor("#22FF8800");
    }
}
