/*
 * Starts the WPF application. Main creates the App, and InitializeComponent points StartupUri at
 * MainWindow.xaml. Run then opens that window and processes messages until the application shuts
 * down.
 */
namespace SquareWell {
    using System;
    using System.Diagnostics;
    using System.Windows;

    /// <summary>
    /// App
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class App : System.Windows.Application {
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            
            #line 4 "..\..\App.xaml"
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.STAThreadAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main() {
            // Main carries STAThread, which WPF requires for the thread that owns its windows.
            SquareWell.App app = new SquareWell.App();
            // This must come before Run, because Run opens the window that StartupUri names.
            app.InitializeComponent();
            app.Run();
        }
    }
}
