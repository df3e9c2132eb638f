using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;

namespace MelmeVex {
    public partial class App : Application {

        public App() {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e) {

            // Create the view to host your pages
            double width = 660;
            double height = 510;
            // The modal menu centres itself using these static sizes, so they must be set before
            // any page is built.
            ViewControl.screenWidth = width;
            ViewControl.screenHeight = height;
            View view = new View(width, height);

            // Set the application's current view to this new view.
            ViewControl.CurrentView = view;

            // Runs after CurrentView is set, because the fallback ad is shown as a modal on that
            // view.
            ShowAd();

            // Make it the Application's RootVisual
            this.RootVisual = ViewControl.CurrentView;
        }


        /// <summary>
        /// Shows the advertising content
        /// </summary>
        private void ShowAd() {
            Advertisement ad = new Advertisement();

            bool result = false;
            // A banner already on the page leaves result false, so the in-game ad screen is still
            // shown.
            if (ad.AreAdsEnabled && !ad.IsAdOnPage()) {
                result = ad.TryDOMInsertion(ad.GetAdvertisementHtml(), "RBMAd");
            }

            // The in-game ad screen appears whenever the bridge is off or the banner could not be
            // inserted.
            if (!(ad.AreAdsEnabled && result)) {
                
                ViewControl.CurrentView.ShowModal(new AdvertisingSuppliment());
                
            }
        }

        private void Application_Exit(object sender, EventArgs e) {

        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached) {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                try {
                    string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                    // Backslashes are escaped, and double quotes and line breaks replaced, so the
                    // message cannot end or break the JavaScript string literal passed to Eval.
                    errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n");

                    // Reporting is best effort. A failing Eval is swallowed so the handler itself
                    // never throws.
                    System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
                } catch (Exception) {

                }
            }
        }
    }
}
