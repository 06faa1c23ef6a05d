namespace Garsania.Ui
{
    /// <summary>
    /// Carries picture-box events with their Garsania-specific data.
    /// </summary>
    public delegate void PictureBoxInformationEvent(object sender, GarsaniaPictureBoxEventArgs e);
}
