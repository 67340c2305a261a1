namespace Mivoza.Pdf {
	/// <summary>
	/// The members that finish a page read from an existing file.
	/// </summary>
	public partial class PdfPage {
		/// <summary>
		/// Marks the page as one taken over from another file's page tree.
		/// </summary>
		internal void LoadObjectReference() {
			_isClone = true;
		}

		/// <summary>
		/// Builds the page's form fields from its widget annotations.
		/// </summary>
		internal void LoadPageData(bool loadFields) {
			if (loadFields) {
				UpdateFields();
			}
		}
	}
}
