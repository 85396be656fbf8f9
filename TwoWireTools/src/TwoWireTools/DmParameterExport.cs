/*
 * Holds one parameter's export record for XML serialization and for display in a UI. XmlElement
 * attributes name the serialized elements, and XmlIgnore keeps the HMI reference, the translated
 * value and its list out of the XML. DisplayName sets the captions shown for each property. Only
 * sTransActualValue raises PropertyChanged, so a bound view refreshes when that value is replaced
 * but not when any other property changes.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

#endregion

namespace TwoWireTools
{
    /// <summary>
    /// Description of DmParameterExport.
    /// </summary>
    public class DmParameterExport : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Event for WPF notifications
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Helper for INotifyPropertyChanged
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            // The null check skips raising the event when nothing is subscribed, because invoking
            // a null delegate would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public DmParameterExport()
        {
        }

        private string _sTransActualValue = null;

        #region Properties

        [XmlElement("ParamId")]
        [DisplayName("Param ID")]
        public UInt32 u32ParamId { get; set; }

        [XmlElement("ParamName")]
        [DisplayName("Param Name")]
        public string sParamName { get; set; }

        [XmlIgnore]
        [DisplayName("HMI Ref")]
        public string sHmiRef { get; set; }

        [XmlElement("SilInstance")]
        [DisplayName("SIL")]
        public bool boSilInstance { get; set; }

        [XmlElement("BlockName")]
        [DisplayName("Block Name")]
        public string sBlockName { get; set; }

        [XmlElement("BlockType")]
        [DisplayName("Block Type")]
        public string sBlockType { get; set; }

        [XmlElement("GdcObject")]
        [DisplayName("Gdc Object")]
        public UInt16 u16GdcObject { get; set; }

        [XmlElement("ParamType")]
        [DisplayName("Param Type")]
        public string sParamType { get; set; }

        [XmlElement("ActualValue")]
        public string sActualValue { get; set; }

        /// <summary>
        /// Has no XmlElement, so the translated text never reaches the XML export. The setter
        /// raises PropertyChanged on every assignment, even when the new value equals the old one.
        /// </summary>
        [XmlIgnore]
        [DisplayName("Actual Value")]
        public string sTransActualValue
        {
            get { return _sTransActualValue; }
            set { _sTransActualValue = value; OnPropertyChanged("sTransActualValue"); }
        }

        [XmlIgnore]
        public List<string> sTransActualValueList { get; set; }

        [XmlElement("Unit")]
        [DisplayName("Unit")]
        public string sUnit { get; set; }

        /// <summary>
        /// Serialized as a hexBinary string, so the bytes appear as hex digits in the XML.
        /// Browsable(false) hides this property from property grids.
        /// </summary>
        [XmlElement(ElementName = "RawValue", DataType = "hexBinary")]
        [Browsable(false)]
        [DisplayName("Raw Value")]
        public byte[] bRawValue { get; set; }

        [XmlElement("Description")]
        [DisplayName("Description")]
        public string sDescription { get; set; }

        #endregion

        /// <summary>
        /// MemberwiseClone copies field values only. The copy therefore shares the same
        /// sTransActualValueList and bRawValue instances with the original, and it carries the same
        /// PropertyChanged subscribers.
        /// </summary>
        public DmParameterExport ShallowCopy()
        {
            return (DmParameterExport)this.MemberwiseClone();
        }
    }
}
