/*
 * Reads CPU tuning descriptors from an inherited control object through reflection, caches them,
 * and exposes each descriptor's ControlID, Default, Minimum, Maximum, Propose and SupportedValues
 * fields as typed members. The expected order is Initialization, then InitialCPUTuningItems to
 * fill the cache, then any getters, and SetCPUTuningItems to send new values back. Every getter
 * reads only from the four cached fields, so before a successful InitialCPUTuningItems they return
 * 0, or null for the array getters. UnInitialization hands cleanup to the inherited Free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Collections.Concurrent;

namespace ValraRen.ROGHelper.TuningInformation
{
    /// <summary>
    /// Holds the cached descriptor objects as plain object references and reads their members by
    /// name through the inherited GetFieldValue, so no descriptor type is referenced at compile
    /// time.
    /// </summary>
    class ROGCPUTuningHelper : ROGCPUControl.ROGCPUControlHelper
    {
        /// <summary>
        /// Descriptor for core voltage; stays null until InitialCPUTuningItems finds a tuning-items
        /// object.
        /// </summary>
        private object g_CoreVoltage = null;
        private object g_DynamicCPUVoltageOffset = null;
        private object g_ProcessorCacheRatio = null;
        /// <summary>
        /// Snapshot of the Multipliers sequence taken at load time; its length is the bound that
        /// every per-index multiplier method checks.
        /// </summary>
        private object[] g_Multipliers = null;

        public ROGCPUTuningHelper()
            : base()
        {
        }

        /// <summary>
        /// Returns the inherited BaseInitialization result unchanged; the type name string and the
        /// version are passed through as given.
        /// </summary>
        public bool Initialization(UInt32 CurrentGamingCenterVersion)
        {
            return BaseInitialization(CurrentGamingCenterVersion, "PriraVan.ROGCPUTuning.ROGCPUTuning");
        }

        public void UnInitialization()
        {
            Free();
        }

        /// <summary>
        /// Returns false only when something throws. A null result from GetROGTuningItems still
        /// returns true but leaves the cached fields as they were.
        /// </summary>
        public bool InitialCPUTuningItems()
        {
            try
            {
                // Late-bound call to a public instance method with no arguments on the inherited
                // control instance; a missing method or a failure inside it lands in the catch
                // below.
                object TuningItems = g_briveriaCPUControlType.InvokeMember("GetROGTuningItems", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, g_briveriaCPUControl, null);
                if (TuningItems != null)
                {
                    // The three single descriptors are assigned one after another, so an exception
                    // part-way through leaves the earlier ones already replaced.
                    g_CoreVoltage = GetFieldValue(TuningItems, "CoreVoltage");
                    g_DynamicCPUVoltageOffset = GetFieldValue(TuningItems, "DynamicCPUVoltageOffset");
                    g_ProcessorCacheRatio = GetFieldValue(TuningItems, "ProcessorCacheRatio");

                    // Multipliers is only accepted when it can be enumerated; any other value
                    // leaves g_Multipliers unchanged.
                    object ObjectMultipliers = GetFieldValue(TuningItems, "Multipliers");
                    if (ObjectMultipliers != null)
                    {
                        IEnumerable ObjectArray = ObjectMultipliers as IEnumerable;
                        if (ObjectArray != null)
                        {
                            // Copying into a list and then an array fixes the count, so later
                            // index checks use the number of items present at this moment.
                            List<Object> Buffer = new List<Object>();
                            foreach (Object item in ObjectArray)
                            {
                                Buffer.Add(item);
                            }
                            g_Multipliers = Buffer.ToArray(); 
                        }
                    }
                }
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The four values are passed positionally, in the order offset, core voltage, cache ratio,
        /// per-core limits, so the target method must accept exactly that order.
        /// </summary>
        public bool SetCPUTuningItems(decimal DynamicCPUVoltageOffset, decimal CoreVoltage, decimal ProcessorCacheRatio, decimal[] ActivieCoreLimit)
        {
            try
            {
                // The invoke result is ignored: true means only that the call raised no exception,
                // not that the target reported success.
                object InvokeResult = g_briveriaCPUControlType.InvokeMember("SetTuningItems", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, g_briveriaCPUControl, new object[] { DynamicCPUVoltageOffset, CoreVoltage, ProcessorCacheRatio, ActivieCoreLimit });

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shared by the Default, Minimum, Maximum and Propose getters of the three single
        /// descriptors: returns 0 when the descriptor is null or the named field yields null.
        /// </summary>
        private decimal RetrieveProprety(ref object retrieveObject, string PropertyName)
        {
            object GetFieldResult = null;
            if (retrieveObject != null)
            {
                GetFieldResult = GetFieldValue(retrieveObject, PropertyName);
            }
            if (GetFieldResult != null)
            {
                // Unboxing requires the stored value to be a boxed decimal exactly; any other
                // numeric type throws InvalidCastException, which is not caught here.
                return (decimal)GetFieldResult;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 both when nothing is loaded and when ControlID is null, so a caller cannot
        /// tell those cases from a real ID of 0.
        /// </summary>
        public UInt32 CoreVoltageID
        {
            get
            {
                object GetFieldResult = null;
                if (g_CoreVoltage != null)
                {
                    GetFieldResult = GetFieldValue(g_CoreVoltage, "ControlID");
                }
                if (GetFieldResult != null)
                {
                    // Unboxing needs a boxed UInt32; a boxed int or other integer type would throw
                    // here.
                    return (UInt32)GetFieldResult;
                }
                return 0;
            }
        }

        public decimal CoreVoltageDefault
        {
            get
            {
                return RetrieveProprety(ref g_CoreVoltage, "Default");
            }
        }

        public decimal CoreVoltageMinimum
        {
            get
            {
                return RetrieveProprety(ref g_CoreVoltage, "Minimum");
            }
        }

        public decimal CoreVoltageMaximum
        {
            get
            {
                return RetrieveProprety(ref g_CoreVoltage, "Maximum");
            }
        }

        public decimal CoreVoltagePropose
        {
            get
            {
                return RetrieveProprety(ref g_CoreVoltage, "Propose");
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when the descriptor or its field is missing; an empty
        /// sequence gives an empty array.
        /// </summary>
        public decimal[] CoreVoltageSupportedValues
        {
            get
            {
                object GetFieldResult = null;
                if (g_CoreVoltage != null)
                {
                    GetFieldResult = GetFieldValue(g_CoreVoltage, "SupportedValues");
                }
                if (GetFieldResult != null)
                {   
                    // Each element is unboxed to decimal one by one; a single element of another
                    // type makes the whole getter throw.
                    return (from object item in ((IEnumerable)(GetFieldResult)).Cast<object>() select (decimal)item).ToArray();
                }
                return null;
            }
        }


        /// <summary>
        /// Same lookup pattern as CoreVoltageID, applied to the dynamic voltage offset descriptor.
        /// </summary>
        public UInt32 DynamicCPUVoltageOffsetID
        {
            get
            {
                object GetFieldResult = null;
                if (g_DynamicCPUVoltageOffset != null)
                {
                    GetFieldResult = GetFieldValue(g_DynamicCPUVoltageOffset, "ControlID");
                }
                if (GetFieldResult != null)
                {
                    return (UInt32)GetFieldResult;
                }
                return 0;
            }
        }

        /// <summary>
        /// The four offset getters below all go through RetrieveProprety, so a missing descriptor
        /// reads as 0 for each.
        /// </summary>
        public decimal DynamicCPUVoltageOffsetDefault
        {
            get
            {
                return RetrieveProprety(ref g_DynamicCPUVoltageOffset, "Default");
            }
        }

        public decimal DynamicCPUVoltageOffsetMinimum
        {
            get
            {
                return RetrieveProprety(ref g_DynamicCPUVoltageOffset, "Minimum");
            }
        }

        public decimal DynamicCPUVoltageOffsetMaximum
        {
            get
            {
                return RetrieveProprety(ref g_DynamicCPUVoltageOffset, "Maximum");
            }
        }

        public decimal DynamicCPUVoltageOffsetPopose
        {
            get
            {
                return RetrieveProprety(ref g_DynamicCPUVoltageOffset, "Propose");
            }
        }
        /// <summary>
        /// Same conversion rules as CoreVoltageSupportedValues: null when nothing is found,
        /// exception on a non-decimal element.
        /// </summary>
        public decimal[] DynamicCPUVoltageSupportedValues
        {
            get
            {
                object GetFieldResult = null;
                if (g_DynamicCPUVoltageOffset != null)
                {
                    GetFieldResult = GetFieldValue(g_DynamicCPUVoltageOffset, "SupportedValues");
                }
                if (GetFieldResult != null)
                {
                    return (from object item in ((IEnumerable)(GetFieldResult)).Cast<object>() select (decimal)item).ToArray();
                }
                return null;
            }
        }

        /// <summary>
        /// Same ControlID lookup as the other descriptors, applied to the cache ratio descriptor.
        /// </summary>
        public UInt32 ProcessorCacheRatioID
        {
            get
            {
                object GetFieldResult = null;
                if (g_ProcessorCacheRatio != null)
                {
                    GetFieldResult = GetFieldValue(g_ProcessorCacheRatio, "ControlID");
                }
                if (GetFieldResult != null)
                {
                    return (UInt32)GetFieldResult;
                }
                return 0;
            }
        }

        /// <summary>
        /// The four cache ratio getters below share RetrieveProprety and read 0 when the descriptor
        /// is absent.
        /// </summary>
        public decimal ProcessorCacheRatioDefault
        {
            get
            {
                return RetrieveProprety(ref g_ProcessorCacheRatio, "Default");
            }
        }

        public decimal ProcessorCacheRatioMinimum
        {
            get
            {
                return RetrieveProprety(ref g_ProcessorCacheRatio, "Minimum");
            }
        }

        public decimal ProcessorCacheRatioMaximum
        {
            get
            {
                return RetrieveProprety(ref g_ProcessorCacheRatio, "Maximum");
            }
        }

        public decimal ProcessorCacheRatioPopose
        {
            get
            {
                return RetrieveProprety(ref g_ProcessorCacheRatio, "Propose");
            }
        }

        /// <summary>
        /// Null when the descriptor or field is missing; each element must be a boxed decimal.
        /// </summary>
        public decimal[] ProcessorCacheRatioSupportedValues
        {
            get
            {
                object GetFieldResult = null;
                if (g_ProcessorCacheRatio != null)
                {
                    GetFieldResult = GetFieldValue(g_ProcessorCacheRatio, "SupportedValues");
                }
                if (GetFieldResult != null)
                {
                    return (from object item in ((IEnumerable)(GetFieldResult)).Cast<object>() select (decimal)item).ToArray();
                }
                return null;
            }
        }


        /// <summary>
        /// Count of cached multiplier descriptors; 0 both before loading and when Multipliers was
        /// absent or not enumerable.
        /// </summary>
        public int NumberOfMultiplier
        {
            get
            {
                if (g_Multipliers != null)
                {
                    return g_Multipliers.Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// The multiplier methods take an index into the cached array; for example with 4
        /// multipliers, indexes 0 to 3 are read and -1 or 4 returns 0 without touching the array.
        /// </summary>
        public UInt32 MultiplierID(int MultiplierIndex)
        {
            if (g_Multipliers != null && MultiplierIndex >= 0 && MultiplierIndex < g_Multipliers.Length)
            {
                object GetFieldResult = null;
                if (g_Multipliers != null)
                {
                    GetFieldResult = GetFieldValue(g_Multipliers[MultiplierIndex], "ControlID");
                }
                if (GetFieldResult != null)
                {
                    // The outer range check is what prevents an IndexOutOfRangeException on
                    // g_Multipliers.
                    return (UInt32)GetFieldResult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 for an out-of-range index or a null Default field; a value that is not a boxed
        /// decimal throws.
        /// </summary>
        public decimal MultiplierDefault(int MultiplierIndex)
        {
            if (g_Multipliers != null && MultiplierIndex >= 0 && MultiplierIndex < g_Multipliers.Length)
            {
                object GetFieldResult = null;
                if (g_Multipliers != null)
                {
                    GetFieldResult = GetFieldValue(g_Multipliers[MultiplierIndex], "Default");
                }
                if (GetFieldResult != null)
                {
                    return (decimal)GetFieldResult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same bounds rule as MultiplierDefault, reading the Minimum field.
        /// </summary>
        public decimal MultiplierMinimum(int MultiplierIndex)
        {
            if (g_Multipliers != null && MultiplierIndex >= 0 && MultiplierIndex < g_Multipliers.Length)
            {
                object GetFieldResult = null;
                if (g_Multipliers != null)
                {
                    GetFieldResult = GetFieldValue(g_Multipliers[MultiplierIndex], "Minimum");
                }
                if (GetFieldResult != null)
                {
                    return (decimal)GetFieldResult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same bounds rule as MultiplierDefault, reading the Maximum field.
        /// </summary>
        public decimal MultiplierMaximum(int MultiplierIndex)
        {
            if (g_Multipliers != null && MultiplierIndex >= 0 && MultiplierIndex < g_Multipliers.Length)
            {
                object GetFieldResult = null;
                if (g_Multipliers != null)
                {
                    GetFieldResult = GetFieldValue(g_Multipliers[MultiplierIndex], "Maximum");
                }
                if (GetFieldResult != null)
                {
                    return (decimal)GetFieldResult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same bounds rule as MultiplierDefault, reading the Propose field.
        /// </summary>
        public decimal MultiplierPopose(int MultiplierIndex)
        {
            if (g_Multipliers != null && MultiplierIndex >= 0 && MultiplierIndex < g_Multipliers.Length)
            {
                object GetFieldResult = null;
                if (g_Multipliers != null)
                {
                    GetFieldResult = GetFieldValue(g_Multipliers[MultiplierIndex], "Propose");
                }
                if (GetFieldResult != null)
                {
                    return (decimal)GetFieldResult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Unlike the other multiplier methods, an out-of-range index returns null rather than 0.
        /// </summary>
        public decimal[] MultiplierSupportedValues(int MultiplierIndex)
        {
            object GetFieldResult = null;
            if (g_Multipliers != null && MultiplierIndex >= 0 && MultiplierIndex < g_Multipliers.Length)
            {
                GetFieldResult = GetFieldValue(g_Multipliers[MultiplierIndex], "SupportedValues");
            }
            if (GetFieldResult != null)
            {
                // Enumerates the field once and unboxes each element to decimal; a non-decimal
                // element throws out of this method.
                return (from object item in ((IEnumerable)(GetFieldResult)).Cast<object>() select (decimal)item).ToArray();
            }
            return null;
        }
    }
}
