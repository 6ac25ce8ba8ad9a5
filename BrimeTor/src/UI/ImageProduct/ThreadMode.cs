namespace BrimeTor.UI.ImageProduct
{
    /// <summary>
    /// How a worker thread of ThreadContext runs: in a loop, one pass, or paused.
    /// </summary>
    public enum ThreadMode
    {
        Forever,
        Once,
        Pause
    }
}
