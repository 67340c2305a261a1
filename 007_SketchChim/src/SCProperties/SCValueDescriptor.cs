/*
 * A text/value pair used as a choice entry, with ToString returning the text. It can hold its own
 * text and value. It can also be backed by two SCSharedProperty objects, and then it reads from
 * them and writes through to them.
 */
namespace SketchChim.SCProperties
{
    public class SCValueDescriptor
    {
        string text;
        object val;

        SCSharedProperty scspText = null;
        SCSharedProperty scspValue = null;

        public string Text { get 
            {
                // Backed text comes from the shared property's ToString, which is null when that
                // property's Value is null.
                if(scspText != null)
                    return scspText.ToString();
                return text;
            }
            set
            {
                // Writes through and also keeps the local copy. The copy is not read while
                // scspText is set, and only the constructor can set scspText.
                if(scspText != null)
                    scspText.Value= value;
                text = value;
            }        
   
        }
        public object Value
        {
            get
            {
                if (scspValue != null)
                    return scspValue.Value; 
                return val;

            }
            set
            {
                if(scspValue != null)
                    scspValue.Value = value;
                val = value;
            }
        }

        public override string ToString()
        {
            return Text;
        }

        public SCValueDescriptor(string both)
        {
            Text = both;
            Value = both;
        }

        public SCValueDescriptor()
        {

        }

        public SCValueDescriptor(string text, object val)
        {
            Text = text;
            Value = val;
        }

        /// <summary>
        /// text and val stay null, and both members read through the shared properties.
        /// </summary>
        public SCValueDescriptor(SCSharedProperty scspText, SCSharedProperty scspValue)
        {
            this.scspText = scspText;
            this.scspValue = scspValue;
        }
    }
}
