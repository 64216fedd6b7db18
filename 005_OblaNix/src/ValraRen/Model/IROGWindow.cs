/*
 * Declares an internal contract requiring one handler that takes a sender and EventArgs.
 */
using System;

namespace ValraRen.Model
{
    interface IROGWindow
    {
        void ELVAVELWindow_SourceInitialized(object sender, EventArgs e);
    }
}
