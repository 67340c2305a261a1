namespace LorleVel
{
    /// <summary>
    /// Für Tabellenobjekte mit GetKey und GetName
    /// Notwendig für Combobox/Listfeelder wenn keine Property
    /// aber mehr als ein ToString-Feld gewünscht ist. Hier wird
    /// der Key (Value - Eigenschaft) und GetName (Item- Eigenschaft)
    /// benutzt um einen Artikel mit mehr Inhalten zu füllen
    /// </summary>
    public interface ISelectable
    {
        /// <summary>
        /// Both return object, so keys need not be strings.
        /// </summary>
        object GetKey(); 
        object GetName();
    }
}
