/*
 * Holds a shader precision triple of three decimals. ToString joins the values with semicolons in
 * culture-independent form.
 */
namespace CyneRex.Platform.Browser.API.Model.WebGL
{
    public class ShaderPrecisionFormat
    {
        #region Properties
        
        public decimal Precision { get; set; }
        
        public decimal RangeMin { get; set; }
        
        public decimal RangeMax { get; set; }
        #endregion
        
        #region Ctors
        
        public ShaderPrecisionFormat()
        {
        }

        public ShaderPrecisionFormat(decimal rangeMin, decimal rangeMax, decimal precision)
        {
            this.RangeMin = rangeMin;
            this.RangeMax = rangeMax;
            this.Precision = precision;
        }
        #endregion
        
        #region Public
        
        public override string ToString()
        {
            // Invariant culture keeps "." as the decimal mark in every locale. The output order is
            // RangeMin;RangeMax;Precision, e.g. "127;127;23".
            return this.RangeMin.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + this.RangeMax.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + this.Precision.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
