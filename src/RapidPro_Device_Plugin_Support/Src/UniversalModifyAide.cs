using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    /// <summary>
    /// Methods for packing and unpacking parameter values to various formats, used by the rapid pro hardware
    /// </summary>
    internal static class UniversalModifyAide {

        /// <summary>
        /// Packing resistor values of the Rx bricks -> the range of resistor values will be from 100m ... (10G - 100m)
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
        public static void PackResistor(double input, ref byte[] output, IConsistentValue actualValue) {
            // Layout: byte 0 holds the scale in its low nibble and the ones digit in its high
            // nibble; byte 1 holds the tens digit low and the hundreds digit high. Example: 4700
            // gives scale 1, digits 470 and bytes 0x06, 0x47.
            output = new byte[2] { 0, 0 };
            // 0xFF,0xFF never comes from a real value, because digits never exceed 9, so it is
            // free to use as a marker.
            if (double.IsNaN(input) || double.IsInfinity(input) || input >= 10000000000.0) {
                // nan or bigger than maximum value
                // -> special case = infinity
                output[0] = 0xFF;
                output[1] = 0xFF;
                return;
            } else {
                // The scale puts the value in 100..999, keeping three significant digits. Inputs
                // up to 0.001 use scale -5, and negatives pack as 0. Below 1e10 the scale stays
                // within -5..7, so packedScale is 0..12.
                double scale = input > 0.001 ? Math.Floor(Math.Log10(input) - 2) : -5;
                // Rounding to four decimals absorbs tiny division errors (469.9999999 becomes 470)
                // before the digits are truncated. A real fraction is dropped, so 4726 packs as
                // 4720.
                double value = Math.Round(input > 0 ? input / Math.Pow(10, scale) : 0, 4);

                // shift the scale by 5 -> min = 0 max = 15
                byte packedScale = (byte)(scale + 5);
                // split the value into three decimal digits
                byte value0 = (byte)(value % 10);
                byte value1 = (byte)((value / 10) % 10);
                byte value2 = (byte)((value / 100) % 10);
                // limit the scale to the 4 available bits
                packedScale &= 0xF;
                // pack the scale and the first value into the first byte of the output
                output[0] = (byte)(packedScale | (value0 << 4));
                // pack the second and third value into the second byte of the output
                output[1] = (byte)(value1 | (value2 << 4));
            }
        }
        /// <summary>
        /// Unpacking the 2 byte array into a double
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
        public static void TidyResistor(byte[] input, ref double output, IConsistentValue actualValue) {
            // Input needs at least two bytes. The marker unpacks as NaN, so NaN, infinite and
            // over-range inputs do not round-trip.
            if (input[0] == 0xFF && input[1] == 0xFF) {
                // special case = infinity
                output = double.NaN;
                return;
            } else {
                int packedScale = input[0] & 0xF;
                int value0 = (input[0] >> 4) & 0x0F;
                int value1 = (input[1]) & 0x0F;
                int value2 = (input[1] >> 4) & 0x0F;
                // Example: 0x06, 0x47 gives 470 * 10^(6-5) = 4700.
                output = (((value2 * 100) + (value1 * 10) + value0) * Math.Pow(10, packedScale - 5));
            }
        }

        /// <summary>
        /// Packing capacitor values of the Rx bricks -> the range of capacitor values will be from 100n ... (10m - 100n)
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
        public static void PackCapacitor(double input, ref byte[] output, IConsistentValue actualValue) {
            // Same layout as PackResistor, with the scale offset by 17. Example: 4.7e-6 gives
            // scale -8, digits 470 and bytes 0x09, 0x47.
            output = new byte[2] { 0, 0 };
            // Values of 0.01 and above share the 0xFF,0xFF marker with NaN and infinity.
            if (double.IsNaN(input) || double.IsInfinity(input) || input >= 0.01) {
                // nan or bigger than maximum value
                // -> special case = infinity
                output[0] = 0xFF;
                output[1] = 0xFF;
                return;
            } else {
                // Inputs up to 1e-15 use scale -17, and negatives pack as 0. Below 0.01 the scale
                // stays within -17..-5, so packedScale is 0..12.
                double scale = input > 0.000000000000001 ? Math.Floor(Math.Log10(input) - 2) : -17;
                double value = Math.Round(input > 0 ? input / Math.Pow(10, scale) : 0, 4);

                // shift the scale by 17 -> min = 0 max = 15
                byte packedScale = (byte)(scale + 17);
                // split the value into three decimal digits
                byte value0 = (byte)(value % 10);
                byte value1 = (byte)((value / 10) % 10);
                byte value2 = (byte)((value / 100) % 10);
                // limit the scale to the 4 available bits
                packedScale &= 0xF;
                // pack the scale and the first value into the first byte of the output
                output[0] = (byte)(packedScale | (value0 << 4));
                // pack the second and third value into the second byte of the output
                output[1] = (byte)(value1 | (value2 << 4));
            }
        }
        /// <summary>
        /// Unpacking the 2 byte array into a double
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
        public static void TidyCapacitor(byte[] input, ref double output, IConsistentValue actualValue) {
            if (input[0] == 0xFF && input[1] == 0xFF) {
                // special case = infinity
                output = double.NaN;
                return;
            } else {
                int packedScale = input[0] & 0xF;
                int value0 = (input[0] >> 4) & 0x0F;
                int value1 = (input[1]) & 0x0F;
                int value2 = (input[1] >> 4) & 0x0F;
                // Example: 0x09, 0x47 gives 470 * 10^(9-17) = 4.7e-6.
                output = (((value2 * 100) + (value1 * 10) + value0) * Math.Pow(10, packedScale - 17));
            }
        }

        /// <summary>
        /// packing a scaled value into 16 bits
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
        public static void PackAndScale16Bit(double input, ref byte[] output, double scalingFactor, IConsistentValue actualValue) {
            // input * scalingFactor must lie within 0..65535 for the cast to give a defined
            // result. Math.Round sends midpoints to even, so 0.5 becomes 0 and 1.5 becomes 2.
            // Example: 2.5 with factor 100 gives 250.
            UInt16 ui16Value = (UInt16)Math.Round(input * scalingFactor);
            // BitConverter uses host byte order. TidyAndScale16Bit reads it the same way, so both
            // must run with the same endianness to round-trip.
            output = BitConverter.GetBytes(ui16Value);
        }

        /// <summary>
        /// unpacking a scaled 16 bit value
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
        public static void TidyAndScale16Bit(byte[] input, ref double output, double scalingFactor, IConsistentValue actualValue) {
            UInt16 ui16Value = BitConverter.ToUInt16(input, 0);
            // A scalingFactor of 0 yields infinity, or NaN for a raw value of 0.
            output = ui16Value * (1 / scalingFactor);
        }
    }
}
