/*
 * Binding list contracts with typed item creation, an underlying data type that creates and
 * removes items, and a Cb1Reference variant.
 */
using System;
using System.ComponentModel;

namespace PDFParser.Frm.Formfields
{
    public interface IFrmList : IBindingList
    {
        object GetNewItem(Type t);

        /// <summary>
        /// The new modifier hides IList.Add, which returns an int rather than an object.
        /// </summary>
        new object Add(object item);

        new bool Remove(object item);

        IUnderlyingDataType UnderlyingDataType { get; set; }
    }

    public interface IFrmListWithCb : IFrmList
    {
        string Cb1Reference { get; set; }
    }

    public interface IUnderlyingDataType
    {
        object GetNewItem();

        bool Remove(IFrmList list, object item);
    }
}
