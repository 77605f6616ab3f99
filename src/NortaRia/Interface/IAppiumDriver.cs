/*
 * Declares a driver contract for finding Android elements by accessibility id, class name, id,
 * UiAutomator selector or XPath, scrolling toward elements, and getting or setting the clipboard.
 */
namespace NortaRia.Interface
{
    public interface IAppiumDriver
    {
        IAndroidElement ActiveElement();
        IAndroidElement FindElementByAccessibilityId(string id);
        IAndroidElement FindElementByClassName(string className);
        IAndroidElement FindElementById(string id);
        IAndroidElement FindElementByUiAutomator(string uiSelector);
        IAndroidElement FindElementByXPath(string xpath);
        /// <summary>
        /// Each single-element finder above has a plural counterpart here that returns an array.
        /// </summary>
        IAndroidElement[] FindElementsByAccessibilityId(string id);
        IAndroidElement[] FindElementsByClassName(string className);
        IAndroidElement[] FindElementsById(string id);
        IAndroidElement[] FindElementsByUiAutomator(string uiSelector);
        IAndroidElement[] FindElementsByXPath(string xpath);
        /// <summary>
        /// Scroll methods return void, so a caller must run a finder afterwards to get the element.
        /// </summary>
        void ScrollToElementByAccessibilityId(string id, int maxSwipes);
        void ScrollToElementByClassName(string className, int maxSwipes);
        void ScrollToElementByUiAutomator(string uiSelector, int maxSwipes);
        string GetClipboard();
        void SetClipboard(string text);
    }
}
