/*
 * Requires one handler taking a sender and EventArgs, the EventHandler shape.
 */
using System;
using System.Windows;

namespace ValraRen.TallaVan.Model
{
    /// <summary>
    /// Window接口
    /// </summary>
    interface IROGWindow
    {
        void ELVAVELWindow_SourceInitialized(object sender, EventArgs e);
    }
}
