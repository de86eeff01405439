/*
 * Lets only one copy of the program run by holding a mutex named after the assembly, opens the
 * main window only when this process gets that mutex, and releases it when the application exits.
 * Also declares structs laid out like the Win32 RECT, POINT and WINDOWPLACEMENT types for native
 * window-placement calls.
 */
using System;
using System.Windows;
using System.Threading;
using CDAXmlImport.Properties;
using log4net;
using log4net.Config;

namespace CDAXmlImport {
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App:Application {

        /// <summary>
        /// Non-null only while this process owns the mutex; Application_Exit releases it only in
        /// that case.
        /// </summary>
        private System.Threading.Mutex mutex;

        /// <summary>
        /// アプリケーションの開始時に発生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Startup(object sender, StartupEventArgs e) {


            //ミューテックスの作成
            mutex = new Mutex(false,this.GetType().Assembly.GetName().Name);
            //ミューテックスの所有権を要求する
            if(!mutex.WaitOne(0, false)) {
                //すでに起動していると判断して、終了する
                MessageBox.Show(CDAXmlImport.Properties.Resources.appTitle + "は既に起動しています。", CDAXmlImport.Properties.Resources.appTitleShort, MessageBoxButton.OK, MessageBoxImage.Warning);
                // The handle is closed and the field cleared before Shutdown, because Shutdown
                // raises Exit, and ReleaseMutex there on a mutex this process never acquired would
                // throw.
                mutex.Close();
                mutex = null;
                //自分自身のアプリケーションを終了する
                this.Shutdown();
                return;
            }

            // Reached only when WaitOne(0) got ownership at once; the zero timeout means a second
            // instance returns immediately instead of waiting.
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }

        /// <summary>
        /// アプリケーション終了時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            //Mutexクラスの所有権を解放する
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }
    }

	/// <summary>
	/// Sequential layout keeps the four ints in the order the native RECT expects when marshalled.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct RECT {
		public int Left; 
		public int Top;
		public int Right;
		public int Bottom;

		public RECT(int left, int top, int right, int bottom) {
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	};
	[Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct POINT {
		public int X; 
		public int Y;

		public POINT(int x, int y) {
			X = x;
			Y = y;
		}
	};
	/// <summary>
	/// Window position for Get/SetWindowPlacement (user32), saved in the windowPlacement setting.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT {
		public int length;
		public int flags;
		public int showCmd;
		public POINT minPosition;
		public POINT maxPosition;
		public RECT normalPosition;
	};
}
