/*
 * List item wrapper that gets and sets an item, with a variant adding Cb1.
 */
namespace PDFParser.Frm.Formfields
{
    public interface IFrmListItem
    {
        object GetItem();

        void SetItem(object item);
    }

    public interface IListWithCbItem : IFrmListItem
    {
        bool Cb1 { get; set; }
    }
}
