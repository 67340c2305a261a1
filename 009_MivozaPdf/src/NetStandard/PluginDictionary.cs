namespace Mivoza.Pdf.NetStandard
{
  #region XmlForms

  /// <summary>
  /// A named XML form node with its namespace and an optional child list; the children stay null
  /// until they are assigned.
  /// </summary>
  internal class PluginDictionary
  {
    #region Fields

    private string name;
    private string namespaceName;
    private DatabaseStack children;

    #endregion

    #region Constructors

    internal PluginDictionary(string name, string @namespace)
    {
      this.name = name;
      this.namespaceName = @namespace;
    }

    #endregion

    #region Properties

    public string DeployAspect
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

    public string ReplaceComponent
    {
      get
      {
        return this.namespaceName;
      }

      internal set
      {
        this.namespaceName = value;
      }
    }

    internal DatabaseStack ConnectPage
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

  internal sealed class DatabaseStack : System.Collections.Generic.List<PluginDictionary>
  {
    #region Constructors

    /// <summary>
    /// The form argument is not stored, so the list keeps no reference to its owning form.
    /// </summary>
    internal DatabaseStack(OptionsTree form)
    {
    }

    #endregion
  }

  #endregion
}
