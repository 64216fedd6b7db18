namespace BravaRex.XtuApplication
{
    using System;

    /// <summary>
    /// Resets the graphics OC controls when the graphics driver resets.
    /// </summary>
    public interface IGraphicsDriverResetAgent
    {
        event EventHandler GraphicsControlsReset;
    }
}
