/*
 * Checks one user attribute on every part and every assembly in the mark maps and returns a table
 * of the items that fail. An empty or null check value only tests that the attribute exists in any
 * of the string, integer or double forms. Otherwise the attribute must be readable in the form
 * given by the data type, with boolean and date stored as integers, and TestEquality compares it
 * with the check value. Each failing item adds one row with its mark, GUID, message, an assembly
 * flag and its Identifier. An attribute name rejected by CommonClass.IsValidParameter yields a
 * single row with no identifier and turns off both part and assembly checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Tekla.Structures.Model;

namespace BIMReview.Validation.Rules
{
    internal sealed class CheckUserAttributeRule : Rule
    {
        private string mAttributeName = string.Empty;
        /// <summary>
        /// Selects how the attribute is read and compared; only string, int, bool, DateTime and
        /// double have their own branches, and any other type reports every item as not set.
        /// </summary>
        private Type mDataType = null;
        /// <summary>
        /// Null or an empty string switches the rule to a presence-only check.
        /// </summary>
        private object mCheckValue = null;

        internal CheckUserAttributeRule(string attributeName, Type dataType, object checkValue)
        {
            mAttributeName = attributeName;
            mDataType = dataType;
            mCheckValue = checkValue;
        }
        internal override DataTable Execute(Model teklaModel, Dictionary<string, List<Part>> partMarkMap, Dictionary<string, List<Assembly>> assemblyMarkMap)
        {
            DataTable result = new DataTable(string.Format("CheckUserAttribute : {0}", mAttributeName));
            result.Columns.Add(new DataColumn("Mark", typeof(string)));
            result.Columns.Add(new DataColumn("GUID", typeof(string)));
            result.Columns.Add(new DataColumn("Description", typeof(string)));
            result.Columns.Add(new DataColumn("IsAssembly", typeof(bool)));
            result.Columns.Add(new DataColumn("Identifier", typeof(object)));

            // Discrepancy Check
            if (!CommonClass.IsValidParameter(false, mAttributeName))
            {
                // Empty Mark and GUID and a null Identifier mark this row as not tied to any model
                // object.
                result.Rows.Add(new object[] { "", "", string.Format("Attribute {0} not a is valid Attribute key", mAttributeName), false, null });
                // Turning both flags off skips the part and assembly loops below, leaving this as
                // the table's only row.
                ValidateParts = false;
                ValidateAssemblies = false;
            }

            if (ValidateParts)
            {
                foreach (KeyValuePair<string, List<Part>> item in partMarkMap)
                {
                    foreach (Part part in item.Value)
                    {
                        // Get the Attribute {mAttributeName}
                        string stringValue = null;
                        // Reset for every part so that a value read from the previous part cannot
                        // carry over into the comparison.
                        int integerValue = int.MinValue;
                        double doubleValue = double.MinValue;

                        // Empty Attribute Check
                        if (mCheckValue == null || string.IsNullOrEmpty(mCheckValue.ToString()))
                        {
                            // Presence only: the first form that reads successfully ends the test
                            // through short-circuit ||, so an attribute found as a string is never
                            // read as int or double.
                            if (part.GetUserProperty(mAttributeName, ref stringValue) || part.GetUserProperty(mAttributeName, ref integerValue) || part.GetUserProperty(mAttributeName, ref doubleValue))
                            {
                                // Attribute is Present
                                continue;
                            }
                            result.Rows.Add(new object[] { item.Key, part.Identifier.GUID, string.Format("Attribute {0} not set on this item", mAttributeName), false, part.Identifier });
                            continue;
                        }

                        // Reads the attribute in the form matching mDataType, for example
                        // integerValue for int, bool or DateTime; if that read fails, or the type
                        // has no branch, control falls to the not-set row at the end of the loop.
                        if (mDataType == typeof(string) && part.GetUserProperty(mAttributeName, ref stringValue) || ((mDataType == typeof(int) || mDataType == typeof(bool) || mDataType == typeof(DateTime)) && part.GetUserProperty(mAttributeName, ref integerValue)) || (mDataType == typeof(double) && part.GetUserProperty(mAttributeName, ref doubleValue)))
                        {
                            // AttributeType Match
                            if (part.GetUserProperty(mAttributeName, ref stringValue) || part.GetUserProperty(mAttributeName, ref integerValue) || part.GetUserProperty(mAttributeName, ref doubleValue))
                            {
                                // Attribute is Present
                                if (!TestEquality(stringValue, integerValue, doubleValue))
                                {
                                    // The message carries the expected value, so a check value of
                                    // 5 gives Attribute X does not equal 5 for an attribute named
                                    // X.
                                    result.Rows.Add(new object[] { item.Key, part.Identifier.GUID, string.Format("Attribute {0} does not equal {1}", mAttributeName, mCheckValue), false, part.Identifier });
                                    continue;
                                }
                                continue;
                            }

                            // Attribute not found
                            result.Rows.Add(new object[] { item.Key, part.Identifier.GUID, string.Format("Attribute {0} not set on this item", mAttributeName), false, part.Identifier });
                            continue;
                        }
                        // Attribute not found
                        result.Rows.Add(new object[] { item.Key, part.Identifier.GUID, string.Format("Attribute {0} not set on this item", mAttributeName), false, part.Identifier });
                    }
                }
            }

            if (ValidateAssemblies)
            {
                foreach (KeyValuePair<string, List<Assembly>> item in assemblyMarkMap)
                {
                    // Same steps as the part loop, with IsAssembly set to true in every row so the
                    // grid can tell assemblies from parts.
                    foreach (Assembly assembly in item.Value)
                    {
                        // Get the Attribute {mAttributeName}
                        string stringValue = null;
                        int integerValue = int.MinValue;
                        double doubleValue = double.MinValue;

                        // Empty Attribute Check
                        if (mCheckValue == null || string.IsNullOrEmpty(mCheckValue.ToString()))
                        {
                            if (assembly.GetUserProperty(mAttributeName, ref stringValue) || assembly.GetUserProperty(mAttributeName, ref integerValue) || assembly.GetUserProperty(mAttributeName, ref doubleValue))
                            {
                                // Attribute is Present
                                continue;
                            }
                            result.Rows.Add(new object[] { item.Key, assembly.Identifier.GUID, string.Format("Attribute {0} not set on this item", mAttributeName), true, assembly.Identifier });
                            continue;
                        }

                        if (mDataType == typeof(string) && assembly.GetUserProperty(mAttributeName, ref stringValue)
  || ((mDataType == typeof(int) || mDataType == typeof(bool) || mDataType == typeof(DateTime))
  && assembly.GetUserProperty(mAttributeName, ref integerValue))
|| (mDataType == typeof(double) && assembly.GetUserProperty(mAttributeName, ref doubleValue)))
                        {
                            // AttributeType Match
                            if (assembly.GetUserProperty(mAttributeName, ref stringValue) || assembly.GetUserProperty(mAttributeName, ref integerValue) || assembly.GetUserProperty(mAttributeName, ref doubleValue))
                            {
                                // Attribute is Present
                                if (!TestEquality(stringValue, integerValue, doubleValue))
                                {
                                    result.Rows.Add(new object[] { item.Key, assembly.Identifier.GUID, string.Format("Attribute {0} does not equal {1}", mAttributeName, mCheckValue), true, assembly.Identifier });
                                    continue;
                                }
                                continue;
                            }

                            // Attribute not found
                            result.Rows.Add(new object[] { item.Key, assembly.Identifier.GUID, string.Format("Attribute {0} not set on this item", mAttributeName), true, assembly.Identifier });
                            continue;
                        }

                        // Attribute not found
                        result.Rows.Add(new object[] { item.Key, assembly.Identifier.GUID, string.Format("Attribute {0} not set on this item", mAttributeName), true, assembly.Identifier });
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the value read for mDataType with mCheckValue; it is only called when
        /// mCheckValue is neither null nor empty, so mCheckValue is never null here.
        /// </summary>
        private bool TestEquality(string stringValue, int integerValue, double doubleValue)
        {
            switch (mDataType.Name)
            {
                case "Int32":
                    // Compared as text, so a stored 5 matches a check value of 5 or of "5".
                    return object.Equals(integerValue.ToString(), mCheckValue.ToString());
                case "DateTime":
                    // DateTime attributes hold seconds since UserAttributeLogic.UnixEpochTime. The
                    // time of day is dropped and the date is compared as dd.MM.yyyy, so 86400
                    // gives the date one day after the epoch.
                    DateTime dateTime = UserAttributeLogic.UnixEpochTime;
                    dateTime = dateTime.AddSeconds(integerValue);
                    dateTime = dateTime.Date;
                    return object.Equals(dateTime.ToString("dd.MM.yyyy"), mCheckValue.ToString());
                case "Boolean":
                    return object.Equals((integerValue == 0).ToString(), mCheckValue.ToString());
                case "Double":
                    // double.ToString follows the current culture, so 2.5 may print as 2,5 and
                    // then not match a check value written with a point.
                    return object.Equals(doubleValue.ToString(), mCheckValue.ToString());
                case "String":
                default:
                    // No conversion here: object.Equals matches only when mCheckValue is a string
                    // with the same characters.
                    return object.Equals(stringValue, mCheckValue);
            }
        }
    }
}
