/*
 * Event data that carries one IWin911ViewModel instance, fixed at construction and read-only
 * afterwards.
 */
using System;


namespace TELTATRA.PresentationCore.Interfaces
{
    public class ModelEventArgs : EventArgs
    {
        public IWin911ViewModel ViewModel { get; private set; }

        public ModelEventArgs(IWin911ViewModel vm)
        {
            ViewModel = vm;
        }
    }
}
