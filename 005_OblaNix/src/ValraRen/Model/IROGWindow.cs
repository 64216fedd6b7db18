using System;

namespace ValraRen.Model
{
    interface IROGWindow
    {
        void ROGWindow_SourceInitialized(object sender, EventArgs e);
    }
}
