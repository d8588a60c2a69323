namespace MatrixAdministrator
{
    /// <summary>
    /// The progress window the page handler drives: the suite's progress window (021).
    /// </summary>
    public class CalculatedProgress : Progress.CalculatedProgress
    {
        public CalculatedProgress(bool bolDisplayMainProcess) : base(bolDisplayMainProcess)
        {
        }
    }
}
