/*
 * Two-case enum; its implicit values make GETBEZEICHNUNGRAUCHFAENGE 0 and GETJAHRESOBJEKTE 1.
 */
namespace MDSharedContent
{
   public enum RECORDCHOOSER
   {
      GETBEZEICHNUNGRAUCHFAENGE,
      GETJAHRESOBJEKTE
   }
}
