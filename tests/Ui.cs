using System;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// The one thread of the test run that makes and drives windows, with its message loop running.
/// Under Mono, forms made on a second thread get no timer ticks once another thread runs a
/// message loop, so every test that touches WinForms does it here.
/// </summary>
static class Ui
{
    static readonly Control pump;

    static Ui()
    {
        Control c = null;
        var ready = new ManualResetEvent(false);
        var t = new Thread(() =>
        {
            c = new Control();
            c.CreateControl();
            ready.Set();
            Application.Run();
        });
        t.SetApartmentState(ApartmentState.STA);
        t.IsBackground = true;
        t.Start();
        ready.WaitOne();
        pump = c;
    }

    public static T Run<T>(Func<T> f) => (T)pump.Invoke(f);
    public static void Run(Action a) => pump.Invoke(a);
}
