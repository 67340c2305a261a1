namespace SketchChim.SCViewModel
{
   /// <summary>
   /// Set while a menu step runs that must not be interrupted (drawing an outline, aligning,
   /// downloading). Each change is announced as VMMain.NotInSeriousAction, so the controls bound
   /// to it are disabled meanwhile.
   /// </summary>
   public class SCSeriousAction
   {
      private bool value;
      private VMBase vm;

      public void Init(VMBase vm)
      {
         this.vm = vm;
      }

      public bool GetValue()
      {
         return value;
      }

      public void SetValue(bool value)
      {
         this.value = value;
         vm?.OnPropertyChanged(nameof(VMMain.NotInSeriousAction));
      }
   }
}
