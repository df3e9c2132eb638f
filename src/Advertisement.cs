/*
 * Builds an HTML banner snippet, inserts it into the hosting page just before the plugin element,
 * and checks whether such a snippet is already present. Insertion and detection are linked by the
 * marker comment: IsAdOnPage searches the plugin's parent for it. Both methods catch exceptions
 * from page access and report false.
 */
using System;
using System.Windows.Browser;

namespace MelmeVex {
    public class Advertisement {

        /// <summary>
        /// Placed at the start of the generated HTML and searched for by IsAdOnPage, so changing it
        /// changes both sides.
        /// </summary>
        private const string adComment = "<!--Ad-->";

        public Advertisement() { }

        public string GetAdvertisementHtml() {
            return adComment + "<div style=\"text-align:center;white-space:nowrap;margin: 10px 0px 0px 0px;\">" +
                "<iframe border=\"0\" style=\"width:468px;height:60px;\" marginwidth=\"0\" marginheight=\"0\" scrolling=\"no\" " +
                " src=\"http://www.ads.example/affiliates/gameAd.html\"></iframe></div>";

        }
        public bool TryDOMInsertion(string insertionObject, string insertionId) {
            bool result = true;

            try {

                // When the plugin element has no id, nothing is inserted and false is returned.
                if (string.IsNullOrEmpty(HtmlPage.Plugin.Id)) {
                    result = false;
                } else {

                    /* create dom element */
                    HtmlElement div = HtmlPage.Document.CreateElement("div");
                    div.Id = insertionId;

                    /* assign embed */
                    div.SetProperty("innerHTML", insertionObject);

                    /* get parent element */
                    HtmlElement parent = HtmlPage.Plugin.Parent;
                    // The plugin is passed as the reference child, so the new div goes into the
                    // plugin's own parent, before the plugin.
                    parent.AppendChild(div, HtmlPage.Plugin);
                }
            } catch (Exception) {
                result = false;
            }

            return result;
        }

        public bool AreAdsEnabled { get { return HtmlPage.IsEnabled; } }


        public bool IsAdOnPage() {
            if (!string.IsNullOrEmpty(HtmlPage.Plugin.Id)) {
                try {
                    HtmlDocument htmlDoc = HtmlPage.Document;
                    HtmlElement plugin = htmlDoc.GetElementById(HtmlPage.Plugin.Id);
                    HtmlElement parent = plugin.Parent;
                    
                    // A match on the marker in the parent's string form counts as an earlier
                    // insertion.
                    if (parent.ToString().Contains(adComment)) {
                        return true;
                    }
                } catch (Exception) {
                    return false;
                }
            }
            return false;
        }
    }
}
