namespace Mivoza.Pdf.NetStandard
{
  #region XmlForms

  /// <summary>
  /// A named XFDF form field with its value and an optional child list; the children stay null
  /// until they are assigned.
  /// </summary>
  internal class XfdfField
  {
    #region Fields

    private string name;
    private string value;
    private XfdfFieldList children;

    #endregion

    #region Constructors

    internal XfdfField(string name, string value)
    {
      this.name = name;
      this.value = value;
    }

    #endregion

    #region Properties

    public string Name
    {
      get
      {
        return this.name;
      }

      internal set
      {
        this.name = value;
      }
    }

    public string Value
    {
      get
      {
        return this.value;
      }

      internal set
      {
        this.value = value;
      }
    }

    internal XfdfFieldList Children
    {
      get
      {
        return this.children;
      }

      set
      {
        this.children = value;
      }
    }

    #endregion
  }

  internal sealed class XfdfFieldList : System.Collections.Generic.List<XfdfField>
  {
    #region Constructors

    /// <summary>
    /// The form argument is not stored, so the list keeps no reference to its owning form.
    /// </summary>
    internal XfdfFieldList(XfdfDocument form)
    {
    }

    #endregion
  }

  #endregion
}
