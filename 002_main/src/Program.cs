/*
 * Runs the main form in a fixed-rate loop of about 60 renders per second, pumping window messages
 * on each pass until the form is closed. A second method, which is not the entry point, loads a
 * cartridge image and runs a series of processor test routines.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Threading;


namespace FCC
{
    class Program
    {

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (FormMain main = new FormMain())
            {
                main.Show();
                double previousTime = Environment.TickCount;
                double frameRate = 1000.0 / 60.0;
                while (main.Created)
                {
                    double now = Environment.TickCount;
                    // previousTime advances by a fixed step instead of resetting to now, so after
                    // a slow frame the loop renders back to back until it catches up; for example,
                    // now 1000 with previousTime 1000 renders and sets 1016.67.
                    if (now >= previousTime)
                    {
                        main.Render();
                        previousTime += frameRate;
                    }
                    else
                    {
                        // The loop sleeps half the remaining gap and then checks again, so at now
                        // 1005 it sleeps 5 ms.
                        Thread.Sleep((int)((previousTime - now) / 2));
                    }
                    // This keeps the form responsive, and closing the form clears Created, which
                    // ends the loop.
                    Application.DoEvents();                    
                }                
            }
        }

        [STAThread]
        static void Main_(string[] args)
        {
            // Setup.
            NESFile nesFile = new NESFile();
            nesFile.Load("C:\\Documents and Settings\\fennenor\\My Documents\\Visual Studio 2005\\Projects\\FCC\\work\\MarioBro.nes");
            CPU cpu = new CPU(new PAD(), nesFile);


            // CPU test.
            cpu.ADCTest();
            cpu.SBCTest();
            cpu.ANDTest();
            cpu.ORATest();
            cpu.EORTest();
            cpu.ASLTest();
            cpu.LSRTest();
            cpu.ROLTest();
            cpu.RORTest();
            cpu.BITTest();
            cpu.CMPTest();
            cpu.INCTest();

        }

    }
}
