/*
 * Holds a form field's title with either an integer image resource id or an image path, plus a
 * Mandatory flag that defaults to false.
 */
namespace PDFParser.Frm.Formfields
{
  public class FrmTitle
  {
    public FrmTitle(string title, int resImage)
    {
      ResImage = resImage;
      MyTitle = title;
    }


    public FrmTitle(string title, string imagePath)
    {
      MyTitle = title;
      ImagePath = imagePath;
    }

    public string MyTitle { get; private set; }
    public int ResImage { get; private set; }
    public string ImagePath { get; private set; }

    public bool Mandatory { get; set; } = false;
  }
}
