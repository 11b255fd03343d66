namespace torneTec.HostCoreServer.HWSystem.Plugin
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Provides methods for packing/tidying this module's input/output.
  /// </summary>
  public static class CommonModifier
  {
    #region Resistor (kOhm)

    /// <summary>
    /// Packs an input and copies it to the ECP representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackResistorKOhm(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // The value is scaled by 1000 before UniversalModifyAide.PackResistor sees it, so 4.7
      // becomes 4700. TidyResistorKOhm divides by the same factor, so the two must change
      // together.
      input *= 1000.0;
      UniversalModifyAide.PackResistor(input, ref output, actualValue);
    }

    /// <summary>
    /// Tidies an input and copies it to the component's representation.
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyResistorKOhm(byte[] input, ref double output, IConsistentValue actualValue)
    {
      UniversalModifyAide.TidyResistor(input, ref output, actualValue);
      // This undoes the × 1000 from PackResistorKOhm. Rounding to 8 decimals removes residue of
      // the multiply, so 4700 reads as 4.7 rather than a near neighbour.
      output = Math.Round(output * 0.001, 8);
    }

    #endregion Resistor

    #region Output Voltage

    /// <summary>
    ///  Packs output voltage
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackOutputVoltage(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // The value is stored as thousandths in an unsigned 16-bit field, so 12.345 becomes 12345.
      // Only 0 to 65.535 fits; the cast does not clamp, so values outside that span don't survive
      // a round trip.
      ushort inputConverted = (ushort)Math.Round(input * 1000);
      // BitConverter uses the host's byte order, so 12345 is sent as 0x39 0x30 on a little-endian
      // host. TidyOutputVoltage reads with the same BitConverter order, so the two agree on any
      // one host.
      output = BitConverter.GetBytes(inputConverted);
    }

    /// <summary>
    ///  Tidies output voltage
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyOutputVoltage(byte[] input, ref double output, IConsistentValue actualValue)
    {
      // ToUInt16 reads the first two bytes. A shorter array throws, a null array throws, and extra
      // bytes are ignored.
      ushort inputConverted = BitConverter.ToUInt16(input, 0);
      // Rounding to 3 decimals matches the thousandths step, so 12345 reads back as 12.345.
      output = Math.Round(inputConverted * 0.001, 3);
    }

    #endregion Output Voltage

    #region Capacitor (nF)

    /// <summary>
    /// Packs an input and copies it to the ECP representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackCapacitorNF(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // The value is scaled by 1E-9 before UniversalModifyAide.PackCapacitor sees it, so 100
      // becomes 1E-7. TidyCapacitorNF applies the inverse factor, so the two must change together.
      input *= 1E-9;
      UniversalModifyAide.PackCapacitor(input, ref output, actualValue);
    }

    /// <summary>
    /// Tidies an input and copies it to the component's representation.
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyCapacitorNF(byte[] input, ref double output, IConsistentValue actualValue)
    {
      UniversalModifyAide.TidyCapacitor(input, ref output, actualValue);
      // This undoes the 1E-9 factor. Rounding to 8 decimals strips residue such as 1E-7 × 1E9
      // landing just off 100.
      output = Math.Round(output * 1E9, 8);
    }

    #endregion Capacitor

    #region Frequency

    /// <summary>
    ///  Packs frequency in Hz
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void PackFrequencyHz(int input, ref byte[] output, IConsistentValue actualValue)
    {
      // The int is narrowed to 16 bits without a check. In an unchecked context 70000 becomes 4464
      // and -1 becomes 65535, so inputs must stay within 0 to 65535.
      ushort inputConverted = (ushort)input;
      output = BitConverter.GetBytes(inputConverted);
    }

    /// <summary>
    ///  Tidies frequency in Hz
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void TidyFrequencyHz(byte[] input, ref int output, IConsistentValue actualValue)
    {
      ushort inputConverted = BitConverter.ToUInt16(input, 0);
      // The ushort widens to int, giving 0 to 65535. Zero has no special meaning here, unlike in
      // TidyFrequencyHzFloat.
      output = inputConverted;
    }

    /// <summary>
    ///  Packs frequency in Hz but it's a double value
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void PackFrequencyHzFloat(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // NaN has no ushort form, so it is sent as raw 0. TidyFrequencyHzFloat maps raw 0 back to
      // NaN, which means a real 0 packed here also reads back as NaN.
      if (double.IsNaN(input))
      {
        output = new byte[2];
        return;
      }

      // The cast truncates toward zero rather than rounding, so 49.9 packs as 49. Inputs must stay
      // within 0 to 65535.
      ushort inputConverted = (ushort)input;
      output = BitConverter.GetBytes(inputConverted);
    }

    /// <summary>
    ///  Tidies frequency in Hz but it's a double value
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void TidyFrequencyHzFloat(byte[] input, ref double output, IConsistentValue actualValue)
    {
      ushort inputConverted = BitConverter.ToUInt16(input, 0);
      // Zero is the NaN marker written by PackFrequencyHzFloat, so an exact zero is never returned
      // from here.
      if (inputConverted == 0)
      {
        output = double.NaN;
        return;
      }

      output = Math.Round((double)inputConverted, 0);
    }

    /// <summary>
    ///  Packs filter frequency in 100Hz
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void PackFilterFrequency100Hz(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // The value is scaled by 0.01 here and by 1000 in PackFrequencyKHz, so raw = input × 10, and
      // 2500 packs as 25000. Raw tops out at 65535, so input must stay at or below 6553.5. NaN
      // packs as raw 0.
      input = input * 0.01;

      PackFrequencyKHz(input, ref output, actualValue);
    }

    /// <summary>
    ///  Tidies filter frequency in 100Hz
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void TidyFilterFrequency100Hz(byte[] input, ref double output, IConsistentValue actualValue)
    {
      // This reverses PackFilterFrequency100Hz: raw 25000 becomes 25 here and 2500 after the ×
      // 100. Raw 0 arrives as NaN and is passed on as NaN.
      TidyFrequencyKHz(input, ref output, actualValue);

      if (!double.IsNaN(output))
      {
        output *= 100.0;
      }
    }

    /// <summary>
    ///  Packs frequency in kHz
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void PackFrequencyKHz(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // NaN is sent as raw 0, and TidyFrequencyKHz maps raw 0 back to NaN. A real 0, or any value
      // below 0.0005 that rounds to 0, therefore reads back as NaN.
      if (double.IsNaN(input))
      {
        output = new byte[2];
        return;
      }

      // The value is stored in thousandths, so 12.5 becomes 12500. The usable span is 0.001 to
      // 65.535, and the cast does not clamp outside it. Math.Round here sends exact halves to the
      // even neighbour.
      ushort inputConverted = (ushort)Math.Round(input * 1000);
      output = BitConverter.GetBytes(inputConverted);
    }

    /// <summary>
    ///  Tidies frequency in kHz to a double value
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", Justification = "Hz is a physical unit.")]
    public static void TidyFrequencyKHz(byte[] input, ref double output, IConsistentValue actualValue)
    {
      ushort inputConverted = BitConverter.ToUInt16(input, 0);

      // Raw 0 is reserved as the NaN marker from PackFrequencyKHz and PackFilterFrequency100Hz.
      if (inputConverted == 0)
      {
        output = double.NaN;
        return;
      }

      // 12500 × 0.001 rounded to 3 decimals gives 12.5. The rounding trims binary residue left by
      // multiplying with 0.001.
      output = Math.Round(inputConverted * 0.001, 3);
    }

    #endregion Frequency

    #region DAC value — 20,63 mV

    /// <summary>
    /// Packs DAC Value - 20,63 mV
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackDacValue20630mV(double input, ref byte[] output, IConsistentValue actualValue)
    {
      const double Divider = 0.02063;
      // This is offset binary centred on 32767: raw = input × 16 / 0.02063 + 32767, which is about
      // 775.57 raw steps per input unit. Input 0 gives 32767, and input 1 gives 33542.57, stored
      // as 33543. The ushort only holds inputs of roughly -42.25 to +42.25, and the cast does not
      // clamp beyond that.
      ushort inputConverted = (ushort)Math.Round(input * (16.0 / Divider) + 32767.0);
      output = BitConverter.GetBytes(inputConverted);
    }

    /// <summary>
    ///  Tidies DAC Value - 20,63 mV
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyDacValue20630mV(byte[] input, ref double output, IConsistentValue actualValue)
    {
      const double Divider = 0.02063;
      ushort inputConverted = BitConverter.ToUInt16(input, 0);
      // This is the inverse of PackDacValue20630mV, so Divider and the 32767 offset must match the
      // pack side. One raw step is 0.02063 / 16 = 0.001289375. Raw 33543 reads back as about
      // 1.0006 rather than 1, so a round trip can move a value by up to half a step. Rounding to 5
      // decimals keeps that step visible.
      output = Math.Round((Divider / 16.0) * (inputConverted - 32767.0), 5);
    }

    #endregion DAC value — 20,63 mV

    /// <summary>
    /// Packs maximum output current.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackMaximumOutputCurrent(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // The value is stored as tenths in a ushort, so 2.5 becomes 25, and the span is 0 to 6553.5.
      // The cast truncates toward zero with no rounding, unlike the voltage and frequency packers,
      // so a product landing just under a whole number drops one step.
      ushort inputConverted = (ushort)(input * 10);
      output = BitConverter.GetBytes(inputConverted);
    }

    /// <summary>
    /// Tidies maximum output current.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyMaximumOutputCurrent(byte[] input, ref double output, IConsistentValue actualValue)
    {
      ushort inputConverted = BitConverter.ToUInt16(input, 0);
      // 25 × 0.1 rounded to one decimal gives 2.5. The rounding removes the residue of multiplying
      // by 0.1.
      output = Math.Round(inputConverted * 0.1, 1);
    }

    #region Checkbox

    /// <summary>
    /// Packs a checkbox.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackCheckmark(bool input, ref byte output, IConsistentValue actualValue)
    {
      // Only 0 or 1 is written, which matches TidyCheckmark treating 1 alone as true.
      output = input ? (byte)1 : (byte)0;
    }

    /// <summary>
    /// Tidies a checkbox.
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyCheckmark(byte input, ref bool output, IConsistentValue actualValue)
    {
      // This is a strict comparison: any byte other than exactly 1, including 2 or 255, reads as
      // false.
      output = input == 1;
    }

    #endregion Checkbox

    #region String Item

    /// <summary>
    /// Packs module's type as string to internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackStringItem(string input, ref byte output, IConsistentValue actualValue)
    {
      // The cast requires actualValue.Range to be an ItemRange<string>; any other range type
      // throws InvalidCastException. The byte sent is the item's position in that list, so the
      // list order is the encoding, and reordering the list changes what each byte means.
      IList<string> list = ((ItemRange<string>)actualValue.Range).List;
      int inputConverted = list.IndexOf(input);
      // IndexOf gives -1 for a string that is not in the list and the first position for
      // duplicates. Both -1 and position 0 end up as byte 0, so an unknown string packs the same
      // as the first entry.
      output = inputConverted > 0 && inputConverted < list.Count ? (byte)inputConverted : (byte)0;
    }

    /// <summary>
    /// Tidies module's type from internal representation to string.
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyStringItem(byte input, ref string output, IConsistentValue actualValue)
    {
      IList<string> list = ((ItemRange<string>)actualValue.Range).List;
      // A byte of 0, or one at or past the list's length, reads back as the first entry, so
      // list[0] is the fallback. An empty list makes that lookup throw.
      output = input > 0 && input < list.Count ? list[input] : list[0];
    }

    #endregion String Item

    #region Integer Item

    /// <summary>
    /// Packs integer item needed in module representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackIntegerItem(int input, ref byte output, IConsistentValue actualValue)
    {
      // This uses the same positional encoding as PackStringItem, with the range required to be an
      // ItemRange<int>. The list order defines the byte values.
      IList<int> list = ((ItemRange<int>)actualValue.Range).List;
      int inputConverted = list.IndexOf(input);
      // An int missing from the list (-1) and the first entry both pack as 0. Duplicate entries
      // pack to their first position.
      output = inputConverted > 0 && inputConverted < list.Count ? (byte)inputConverted : (byte)0;
    }

    /// <summary>
    /// Tidies integer item sent from module representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyIntegerItem(byte input, ref int output, IConsistentValue actualValue)
    {
      IList<int> list = ((ItemRange<int>)actualValue.Range).List;
      // Out-of-range bytes fall back to the first entry, and an empty list makes list[0] throw.
      output = input > 0 && input < list.Count ? list[input] : list[0];
    }

    #endregion Integer Item

    #region Integer Value

    /// <summary>
    /// Packs an integer value to the internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackIntegerValue(int input, ref byte output, IConsistentValue actualValue)
    {
      // Values outside 0 to 255 don't fit the byte and are skipped without an exception. Output
      // keeps whatever it held on entry, so packing 300 leaves the previous byte in place.
      if (input >= 0 && input <= 255)
      {
        output = (byte)input;
      }
    }

    /// <summary>
    /// Tidies an integer value from the internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyIntegerValue(byte input, ref int output, IConsistentValue actualValue)
    {
      // The byte widens to int, so the result is always 0 to 255.
      output = input;
    }

    #endregion Integer Value

    #region Channel Bits

    /// <summary>
    /// Packs the channel values to the internal representation
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    public static void PackChannelBits(bool input, ref byte output, IConsistentValue actualValue)
    {
      // This is a read-modify-write on a shared byte. output must already hold the current channel
      // byte, because only the bit for this element's channel is set or cleared and the other
      // seven bits are kept. The bit for "Channel n" is 1 << (n - 1), so "Channel 3" uses 4.
      // Starting from 0x05, packing true for "Channel 2" gives 0x07, and then packing false for
      // "Channel 1" gives 0x06.
      string elementName = actualValue.Parent.Name;
      // The parent's name must match one of the eight cases exactly, including case and the single
      // space. Any other name falls through with output left as it came in.
      switch (elementName)
      {
        case "Channel 1":
          // ~1 is an int with every bit set except the lowest, so the AND clears only bit 0. The
          // byte cast brings the result back to 8 bits.
          output = input ? (byte)(output | 1) : (byte)(output & ~1);
          break;

        case "Channel 2":
          output = input ? (byte)(output | 2) : (byte)(output & ~2);
          break;

        case "Channel 3":
          output = input ? (byte)(output | 4) : (byte)(output & ~4);
          break;

        case "Channel 4":
          output = input ? (byte)(output | 8) : (byte)(output & ~8);
          break;

        case "Channel 5":
          output = input ? (byte)(output | 16) : (byte)(output & ~16);
          break;

        case "Channel 6":
          output = input ? (byte)(output | 32) : (byte)(output & ~32);
          break;

        case "Channel 7":
          output = input ? (byte)(output | 64) : (byte)(output & ~64);
          break;

        case "Channel 8":
          output = input ? (byte)(output | 128) : (byte)(output & ~128);
          break;
      }
    }

    /// <summary>
    /// Tidies the channel values sent from module representation
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    public static void TidyChannelBits(byte input, ref bool output, IConsistentValue actualValue)
    {
      // This uses the same name-to-bit mapping as PackChannelBits, and the two must be kept in
      // step. For example, input 0x06 reads true for "Channel 2" and "Channel 3" and false for
      // "Channel 1".
      string elementName = actualValue.Parent.Name;
      switch (elementName)
      {
        case "Channel 1":
          output = (input & 1) != 0;
          break;

        case "Channel 2":
          output = (input & 2) != 0;
          break;

        case "Channel 3":
          output = (input & 4) != 0;
          break;

        case "Channel 4":
          output = (input & 8) != 0;
          break;

        case "Channel 5":
          output = (input & 16) != 0;
          break;

        case "Channel 6":
          output = (input & 32) != 0;
          break;

        case "Channel 7":
          output = (input & 64) != 0;
          break;

        case "Channel 8":
          output = (input & 128) != 0;
          break;

        // An unmatched name yields false. The pack side instead leaves the byte untouched.
        default:
          output = false;
          break;
      }
    }

    #endregion Channel Bits

    #region Board Voltage / Temperature

    /// <summary>
    /// Packs board voltage in V to internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackBoardVoltage(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // The value is stored as signed hundredths in a 16-bit short, so 12.34 becomes 1234. The
      // span is -327.68 to 327.67, and the cast does not clamp.
      output = BitConverter.GetBytes((short)Math.Round(input * 100));
    }

    /// <summary>
    /// Tidies board voltage represented in double to internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyBoardVoltage(byte[] input, ref double output, IConsistentValue actualValue)
    {
      short inputConverted = BitConverter.ToInt16(input, 0);
      // The division is not rounded, so 1234 gives the double nearest 12.34. A negative raw value
      // keeps its sign.
      output = inputConverted / 100.0;
    }

    /// <summary>
    /// Packs board temperature in C to internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackBoardTemperature(double input, ref byte[] output, IConsistentValue actualValue)
    {
      // This uses the same hundredths encoding as board voltage, and negatives are kept. -5.5
      // becomes -550, which is sent as 0xDA 0xFD on a little-endian host.
      output = BitConverter.GetBytes((short)Math.Round(input * 100));
    }

    /// <summary>
    /// Tidies board temperature represented in double to internal representation.
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyBoardTemperature(byte[] input, ref double output, IConsistentValue actualValue)
    {
      short inputConverted = BitConverter.ToInt16(input, 0);
      // ToInt16 keeps the sign, so raw -550 reads back as -5.5.
      output = inputConverted / 100.0;
    }

    #endregion Board Voltage / Temperature

    #region Watchdog Properties

    /// <summary>
    /// Packs watchdog enable value
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackWatchdogEnable(bool input, ref byte output, IConsistentValue actualValue)
    {
      // Only 0 or 1 is written. TidyWatchdogEnable reads 1 as true, so true survives a round trip.
      output = input ? (byte)1 : (byte)0;
    }

    /// <summary>
    /// Tidies watchdog enable value
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyWatchdogEnable(byte input, ref bool output, IConsistentValue actualValue)
    {
      // Enable reads true when either of the two low bits is set, so 1, 2 and 3 all count as
      // enabled. Higher bits are ignored, so 0x04 reads false.
      output = (input & 3) != 0;
    }

    /// <summary>
    /// Packs watchdog trigger value
    /// </summary>
    /// <param name="input">Input in module representation.</param>
    /// <param name="output">Data in ECP representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void PackWatchdogTrigger(bool input, ref byte output, IConsistentValue actualValue)
    {
      // Only 0 or 1 is written, and 1 is the one low-bit pattern TidyWatchdogTrigger treats as
      // true.
      output = input ? (byte)1 : (byte)0;
    }

    /// <summary>
    /// Tidies watchdog trigger value
    /// </summary>
    /// <param name="input">Input in ECP representation.</param>
    /// <param name="output">Data in module representation.</param>
    /// <param name="actualValue">Corresponding actual value instance.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "This is a defined and mandatory signature for all tidy/pack methods. See: delegate ModifyMethod")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This code fragment belongs to a collection of patterns which help to create various modul plugins. It is not used in every single plugin.")]
    public static void TidyWatchdogTrigger(byte input, ref bool output, IConsistentValue actualValue)
    {
      // Trigger is stricter than enable. Only a low bit pair of exactly 01 reads true, so 1 and 5
      // give true, while 2 and 3 give false.
      output = (input & 3) == 1;
    }

    #endregion Watchdog Properties
  }
}
