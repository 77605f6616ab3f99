/*
 * Describes a device by name, id and kind. Equals and GetHashCode compare all three values.
 * ToString writes Kind¶Name¶Id, and Parse reads that layout back, taking the kind by its enum
 * name.
 */
using System;

namespace CyneRex.Platform.Browser.API.Model.WebRTC
{
    public class WebRTCDeviceItem : IEquatable<WebRTCDeviceItem>
    {
        #region Properties
        
        public string Name { get; set; }
        
        public string Id { get; set; }
        
        public WebRtcDeviceKind Kind { get; set; }
        
        public bool Equals(WebRTCDeviceItem other)
        {
            if (other == null)
            {
                return false;
            }
            // No == operator is defined here, so this is only a reference shortcut.
            if (this == other)
            {
                return true;
            }
            // Name and Id must be non-null on this instance, because Equals is called on them
            // directly.
            if (this.Name.Equals(other.Name) && this.Id.Equals(other.Id))
            {
                return this.Kind.Equals(other.Kind);
            }
            return false;
        }
        #endregion
        
        #region Ctors
        
        public WebRTCDeviceItem()
        {
        }
        
        public WebRTCDeviceItem(string name, string id, WebRtcDeviceKind kind)
        {
            this.Name = name;
            this.Id = id;
            this.Kind = kind;
        }
        #endregion
        
        #region Public
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The object operands make == a reference comparison.
            if (this == obj)
            {
                return true;
            }
            // Only the exact type passes, so derived instances are never equal through this
            // overload.
            if (obj.GetType() != typeof(WebRTCDeviceItem))
            {
                return false;
            }
            return this.Equals((WebRTCDeviceItem)obj);
        }
        
        public override int GetHashCode()
        {
            // This also requires a non-null Name and Id. Equal items hash alike because all three
            // parts match.
            return this.Kind.GetHashCode() ^ this.Name.GetHashCode() ^ this.Id.GetHashCode();
        }
        
        public override string ToString()
        {
            // The field order must match Parse: the kind is written by its enum name first.
            return string.Format("{0}¶{1}¶{2}", this.Kind, this.Name, this.Id);
        }
        #endregion
        
        #region Public static
        
        public static WebRTCDeviceItem Parse(string value)
        {
            WebRTCDeviceItem device = new WebRTCDeviceItem();
            WebRTCDeviceItem.Parse(device, value);
            return device;
        }
        #endregion
        
        #region Private static functions
        
        private static void Parse(WebRTCDeviceItem target, string device)
        {
            string[] strArray = device.Split(new string[]
            {
                "¶"
            }, StringSplitOptions.None);
            // Fewer than three parts leaves the item at its defaults instead of failing.
            if (strArray.Length < 3)
            {
                return;
            }
            // Enum.Parse ignores case here and throws ArgumentException for an unknown name, so a
            // bad kind aborts the whole Parse.
            target.Kind = (WebRtcDeviceKind)Enum.Parse(typeof(WebRtcDeviceKind), strArray[0], true);
            target.Name = strArray[1];
            target.Id = strArray[2];
        }
        #endregion
    }
}
