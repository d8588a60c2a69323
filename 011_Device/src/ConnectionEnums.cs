namespace Device
{
    /// <summary>
    /// Verbindungskategorie = Index der Auswahl COM/IrDA im Verbindungsdialog (ConnectionSettings.ConnectionCategory).
    /// </summary>
    public enum connCategory
    {
        catCOMDevices = 0,
        catIrDADevices = 1
    }

    /// <summary>
    /// Adressierungsart der Suche = Index im Suchmodus (SearchConditionSettings.ConnectionType).
    /// </summary>
    public enum connCondition
    {
        complete = 0,
        primary = 1,
        secondary = 2
    }
}
