/*
 * Holds one welding case's parameter set as public fields with built-in defaults, and moves that
 * set to and from a text file named indat.txt inside a case directory. The file is a flat run of
 * line pairs: a quoted key line, then its value line, with integer fields written bare and text
 * fields wrapped in double quotes. SaveIndatFile writes every field in a fixed order. The
 * directory constructor reads that format back by matching each key and consuming the line or
 * lines after it. Fields the file does not mention keep their defaults, so a file with missing
 * keys still loads.
 */
using System;
using System.IO;

using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.Properties;

using ABB.Robotics.RobotStudio;
using System.Windows.Forms;
using ABB.Robotics.Math;

namespace ProcessPac.InstTemplates
{
    /// <summary>
    /// The constructor chosen sets the starting point: the parameterless one leaves every field at
    /// its initializer value, and the directory one overwrites fields from disk. Every field is
    /// public and mutable, so callers edit values directly and then call SaveIndatFile to persist
    /// them. No member here checks ranges or whether an index field matches any list entry.
    /// </summary>
    public class ArcVirtualArcCaseFile
    { 
        /// <summary>
        /// SaveIndatFile writes this as the first key/value pair. Loading replaces it with whatever
        /// the file holds, after quote stripping. Nothing in this class compares it with an
        /// expected value, so a file carrying a different version string is read with the same key
        /// matching.
        /// </summary>
        public string IndatVersion = "1.1.0001";

        /// <summary>
        /// An integer, written bare and parsed with Convert.ToInt32 on load. A non-numeric value
        /// line throws, which stops the rest of the load (see the directory constructor's catch).
        /// </summary>
        public int WPSindat = 0;

        /// <summary>
        /// The F3 group mixes integer selectors (names ending in Index) with lengths kept as
        /// strings such as "10.0". Strings are stored and written exactly as text, so this class
        /// does no numeric parsing or culture-dependent formatting for them. Any consumer that
        /// needs a number must parse the text itself.
        /// </summary>
        public int F3PowerSourceIndex = 0;
        /// <summary>
        /// Unlike the other F3 indexes, which start at 0, this one defaults to 3, so a fresh case
        /// does not start on index 0 here.
        /// </summary>
        public int F3WeldingGunIndex = 3;
        public int F3WeldCableIndex = 0;
        public string F3WeldCableLength = "10.0";
        public int F3WeldReturnIndex = 0;
        public string F3WeldReturnLength = "10.0";
        public int F3WireFeedSystemIndex = 0;
        /// <summary>
        /// Empty by default. SaveIndatFile still writes the key, with a value line made of two
        /// adjacent quote characters, so the key always appears in a saved file.
        /// </summary>
        public string F3CableR = "";
        public string F3CableL = "";

        /// <summary>
        /// The F4 group keeps plate thicknesses and weld sizes as text. JointConfiguration and
        /// WeldPosition default to 1, while the two other F4 indexes default to 0.
        /// </summary>
        public int F4MaterialIndex = 0;
        public string F4PlateThicknessPlate1 = "2.00";
        public string F4PlateThicknessPlate2 = "2.00";
        public int F4JointConfigurationIndex = 1;
        public int F4WeldPositionIndex = 1;
        /// <summary>
        /// Throat and leg sizes are two separate strings. This class never derives one from the
        /// other, so changing one leaves the other as it was.
        /// </summary>
        public string F4WeldSizeThroat = "1.63";
        public string F4WeldSizeLeg = "2.30";
        public int F4WeldingClassIndex = 0;

        /// <summary>
        /// F5WireDiameterIndex and F5WireStandardIndex each carry a second integer in the matching
        /// ...Index2 field, and that field has no key of its own. The file stores both numbers on
        /// consecutive lines under the single key, so each pair must be read and written together
        /// and in this order.
        /// </summary>
        public int F5WireTypeNameIndex = 0;
        public int F5WireDiameterIndex = 1;
        public int F5WireDiameterIndex2 = 2;
        public int F5WireStandardIndex = 1;
        public int F5WireStandardIndex2 = 0;
        public int F5ShieldingGasIndex = 0;
        /// <summary>
        /// Kept as text ("8.0"), while the neighbouring F5ShieldingGasInputType is an integer. So
        /// the percent is quoted in the file and the input type is not.
        /// </summary>
        public string F5ShieldingGasPercent = "8.0";
        public int F5ShieldingGasInputType = 0;
        public int F5ProcessModeIndex = 0;

        /// <summary>
        /// The F6 group holds numeric-looking settings stored entirely as text, including negative
        /// defaults such as "-55.0" and "-20.0". The leading minus sign is kept because the value
        /// is never converted to a number here.
        /// </summary>
        public string F6WeldSpeed = "11.30";
        public string F6WireFeedSpeed = "6.00";
        public string F6EE = "15.00";
        public string F6V = "17.50";
        public string F6DP = "20.0";
        public string F6TA = "-55.0";
        public string F6PD = "-20.0";
        /// <summary>
        /// Holds two values separated by a comma inside one string. It is quoted on save and
        /// unquoted on load, and the comma is never split in this class.
        /// </summary>
        public string F6Loc = "0,0";
        public string F6Gap = "0.00";

        /// <summary>
        /// The F7 group is all strings and keeps its exact decimal places. For example, "0.0060"
        /// keeps its trailing zero through save and load because it is never converted to a number.
        /// Several quantities come as robotic/manual pairs held in separate fields.
        /// </summary>
        public string F7OperationCost = "30.00";
        public string F7ConsumablePrice = "0.96";
        public string F7GasPrice = "0.0060";
        public string F7ElectricityCost = "0.050";
        public string F7MaintenanceCostRobotic = "10000";
        public string F7MaintenanceCostManual = "600";
        public string F7InvestmentCostRobotic = "39570";
        public string F7InvestmentCostManual = "1055";
        public string F7GasFlow = "13.5";
        public string F7ArcEfficiencyRobotic = "80.0";
        public string F7ArcEfficiencyManual = "20.0";
        public string F7InvestmentRobotic = "150000";
        /// <summary>
        /// Payback time and interest exist once for the robotic side and once for the manual side
        /// (F7PaybackTimeManual, F7InterestManual). Each is loaded and saved under its own key.
        /// </summary>
        public string F7PaybackTimeRobotic = "5.00";
        public string F7InterestRobotic = "10.00";
        public string F7InvestmentManual = "4000";
        public string F7PaybackTimeManual = "5.00";
        public string F7InterestManual = "10.00";
        public string F7ProductionTimeManual = "1650";
        public string F7ProductionTimeRobotic = "3500";
        public string F7WeldSpeedManual = "9.04";

        /// <summary>
        /// The F8 group is free text. Every field is empty by default except F8Polarity, which
        /// starts as "DC+". A value must not contain a line break: the break would split it across
        /// two file lines and shift the key/value pairing on the next load.
        /// </summary>
        public string F8WPSNo = "";
        public string F8Date = "";
        public string F8AdditionalSpecification = "";
        public string F8MadeBy = "";
        public string F8Customer = "";
        public string F8Project = "";
        public string F8Preheat = "";
        public string F8MaxInterpassTemperature = "";
        public string F8WeldingPlace = "";
        public string F8Backing = "";
        public string F8Fixture = "";
        public string F8GougingElectrod = "";
        public string F8ElectrodDiam = "";
        public string F8Gouging = "";
        public string F8GougingPreheat = "";
        public string F8AirPressure = "";
        public string F8Grinding = "";
        public string F8Tacking = "";
        public string F8TackingPreheat = "";
        public string F8LengthOfTacking = "";
        public string F8NoOfRunsInTacking = "";
        public string F8TackingPerMeter = "";
        public string F8TackingPosition = "";
        public string F8DryingOfConsumables = "";
        public string F8JointPrepar = "";
        public string F8Cleaning = "";
        public string F8Consumables = "";
        public string F8Classification = "";
        /// <summary>
        /// The only F8 field with a non-empty default. A loaded file that contains this key
        /// replaces it; a file without the key keeps "DC+".
        /// </summary>
        public string F8Polarity = "DC+";
        public string F8Weaving = "";
        public string F8PostTemperature = "";
        public string F8PostTemperatureDiff = "";
        public string F8HoldingTimeMin = "";
        public string F8HoldingTimeMax = "";

        /// <summary>
        /// Creates a case purely from the field initializers, with no file access. Use it for a new
        /// case, then call SaveIndatFile to create the file on disk.
        /// </summary>
        public ArcVirtualArcCaseFile()
        {
        }


        /// <summary>
        /// Loads CaseDirectory\indat.txt on top of the defaults. Any exception is swallowed,
        /// including a missing file, a missing directory or an unparsable integer. The object then
        /// keeps the values read before the failure and the defaults for everything after it, and
        /// the caller receives no signal.
        /// </summary>
        public ArcVirtualArcCaseFile(string CaseDirectory)
        {
            // Built by plain concatenation with a backslash: "C:\Cases\A" gives
            // "C:\Cases\A\indat.txt". SaveIndatFile builds the same path, so the two stay in step
            // only if both keep this exact form.
            string datafilepath = CaseDirectory + "\\indat.txt";
            // Declared outside the try so the catch block can close it when an exception occurs
            // after the file was opened.
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(datafilepath);
                string line;
                // Each loop pass consumes one key line, and the matched case then consumes its
                // value line or lines with further ReadLine calls. When the pair counts match, the
                // stream position always lands on the next key. Example: a quoted
                // "F4MaterialIndex" line followed by 2 sets F4MaterialIndex to 2, and the next
                // pass starts at the following key.
                while ((line = sr.ReadLine()) != null)
                {
                    // Quotes are stripped from the key before matching. The switch then compares
                    // the bare name with the case labels using exact, case-sensitive string
                    // equality.
                    string s = Helper.RemoveDoubleQuotes(line);
                    switch (s)
                    {
                        case "IndatVersion":
                            // Text values pass through Helper.RemoveDoubleQuotes, which undoes the
                            // quoting SaveIndatFile adds around them.
                            IndatVersion = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "WPSindat":
                            // Integer values are read without quote stripping, matching the bare
                            // integer lines SaveIndatFile writes. If the file ends right after
                            // this key, ReadLine returns null and Convert.ToInt32(null) yields 0.
                            // A quoted or non-numeric line throws FormatException and jumps to the
                            // catch, abandoning all remaining keys.
                            WPSindat = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F3PowerSourceIndex":
                            F3PowerSourceIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F3WeldingGunIndex":
                            F3WeldingGunIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F3WeldCableIndex":
                            F3WeldCableIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F3WeldCableLength":
                            // Stored as text, so a malformed length such as "abc" loads without
                            // error and is kept as is. Only the integer branches can stop the
                            // load.
                            F3WeldCableLength = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F3WeldReturnIndex":
                            F3WeldReturnIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F3WeldReturnLength":
                            F3WeldReturnLength = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F3WireFeedSystemIndex":
                            F3WireFeedSystemIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F3CableR":
                            F3CableR = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F3CableL":
                            F3CableL = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;

                        // The order of the cases has no effect on loading. Keys may appear in any
                        // order in the file, and a repeated key overwrites the earlier value with
                        // the later one.
                        case "F4MaterialIndex":
                            F4MaterialIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F4PlateThicknessPlate1":
                            F4PlateThicknessPlate1 = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F4PlateThicknessPlate2":
                            F4PlateThicknessPlate2 = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F4JointConfigurationIndex":
                            F4JointConfigurationIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F4WeldPositionIndex":
                            F4WeldPositionIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F4WeldSizeThroat":
                            F4WeldSizeThroat = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F4WeldSizeLeg":
                            F4WeldSizeLeg = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F4WeldingClassIndex":
                            F4WeldingClassIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;

                        case "F5WireTypeNameIndex":
                            F5WireTypeNameIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F5WireDiameterIndex":
                            // This key owns two value lines: the first goes to F5WireDiameterIndex
                            // and the second to F5WireDiameterIndex2. If only one were read, the
                            // second number would be taken as the next key and would fall to the
                            // default branch.
                            F5WireDiameterIndex = System.Convert.ToInt32(sr.ReadLine());
                            F5WireDiameterIndex2 = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F5WireStandardIndex":
                            // Same two-line rule as the wire diameter key. With a default save the
                            // lines after the key are 1 and then 0, filling F5WireStandardIndex
                            // and F5WireStandardIndex2 in that order.
                            F5WireStandardIndex = System.Convert.ToInt32(sr.ReadLine());
                            F5WireStandardIndex2 = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F5ShieldingGasIndex":
                            F5ShieldingGasIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F5ShieldingGasPercent":
                            // Quote stripping returns the percent text as written. For example, a
                            // quoted 8.0 line becomes "8.0" again, with no rounding.
                            F5ShieldingGasPercent = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F5ShieldingGasInputType":
                            F5ShieldingGasInputType = System.Convert.ToInt32(sr.ReadLine());
                            break;
                        case "F5ProcessModeIndex":
                            F5ProcessModeIndex = System.Convert.ToInt32(sr.ReadLine());
                            break;

                        case "F6WeldSpeed":
                            // All F6, F7 and F8 branches follow one pattern: one value line,
                            // quotes stripped, stored unchanged with no numeric check. A malformed
                            // number in these groups therefore never interrupts loading.
                            F6WeldSpeed = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6WireFeedSpeed":
                            F6WireFeedSpeed = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6EE":
                            F6EE = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6V":
                            F6V = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6DP":
                            F6DP = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6TA":
                            F6TA = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6PD":
                            F6PD = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6Loc":
                            // The comma-separated pair stays a single string. Whatever the line
                            // holds after quote removal is stored, whatever count of commas it
                            // has.
                            F6Loc = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F6Gap":
                            F6Gap = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;

                        case "F7OperationCost":
                            // F7 cost and price values go straight into their string fields, so
                            // their stored formatting is whatever text the file contains, not a
                            // normalised number.
                            F7OperationCost = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7ConsumablePrice":
                            F7ConsumablePrice = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7GasPrice":
                            F7GasPrice = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7ElectricityCost":
                            F7ElectricityCost = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7MaintenanceCostRobotic":
                            F7MaintenanceCostRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7MaintenanceCostManual":
                            F7MaintenanceCostManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7InvestmentCostRobotic":
                            F7InvestmentCostRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7InvestmentCostManual":
                            F7InvestmentCostManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7GasFlow":
                            F7GasFlow = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7ArcEfficiencyRobotic":
                            F7ArcEfficiencyRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7ArcEfficiencyManual":
                            F7ArcEfficiencyManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7InvestmentRobotic":
                            F7InvestmentRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7PaybackTimeRobotic":
                            F7PaybackTimeRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7InterestRobotic":
                            F7InterestRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7InvestmentManual":
                            F7InvestmentManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7PaybackTimeManual":
                            F7PaybackTimeManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7InterestManual":
                            F7InterestManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7ProductionTimeManual":
                            F7ProductionTimeManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7ProductionTimeRobotic":
                            F7ProductionTimeRobotic = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F7WeldSpeedManual":
                            F7WeldSpeedManual = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;

                        case "F8WPSNo":
                            // F8 values, including F8Date, are kept as raw text. No date or number
                            // parsing happens for any of them.
                            F8WPSNo = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Date":
                            F8Date = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8AdditionalSpecification":
                            F8AdditionalSpecification = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8MadeBy":
                            F8MadeBy = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Customer":
                            F8Customer = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Project":
                            F8Project = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Preheat":
                            F8Preheat = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8MaxInterpassTemperature":
                            F8MaxInterpassTemperature = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8WeldingPlace":
                            F8WeldingPlace = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Backing":
                            F8Backing = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Fixture":
                            F8Fixture = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8GougingElectrod":
                            F8GougingElectrod = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8ElectrodDiam":
                            F8ElectrodDiam = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Gouging":
                            F8Gouging = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8GougingPreheat":
                            F8GougingPreheat = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8AirPressure":
                            F8AirPressure = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Grinding":
                            F8Grinding = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Tacking":
                            F8Tacking = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8TackingPreheat":
                            F8TackingPreheat = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8LengthOfTacking":
                            F8LengthOfTacking = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8NoOfRunsInTacking":
                            F8NoOfRunsInTacking = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8TackingPerMeter":
                            F8TackingPerMeter = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8TackingPosition":
                            F8TackingPosition = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8DryingOfConsumables":
                            F8DryingOfConsumables = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8JointPrepar":
                            F8JointPrepar = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Cleaning":
                            F8Cleaning = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Consumables":
                            F8Consumables = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Classification":
                            F8Classification = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Polarity":
                            // Loading overwrites the "DC+" default only when this key is present
                            // in the file.
                            F8Polarity = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8Weaving":
                            F8Weaving = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8PostTemperature":
                            F8PostTemperature = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8PostTemperatureDiff":
                            F8PostTemperatureDiff = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8HoldingTimeMin":
                            F8HoldingTimeMin = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;
                        case "F8HoldingTimeMax":
                            F8HoldingTimeMax = Helper.RemoveDoubleQuotes(sr.ReadLine());
                            break;

                        default:
                            // Unrecognized keys are logged at Information severity with the key
                            // text and are otherwise ignored. No value line is consumed here, so
                            // the line after an unknown key is read as a key on the next pass and,
                            // unless it matches a label, is logged too. Example: an unknown key
                            // followed by its value gives two log entries.
                            Helper.OutputLog(LogMessageSeverity.Information, Resources.OUTPUT_NoCaseFound + ":", s);
                            break;
                    }
                }
                // Runs only on the success path. The catch covers the failure path, so the reader
                // is closed either way once it has been created.
                sr.Close();
            }
            catch
            {
                // sr is still null if the StreamReader constructor itself failed, for example
                // because indat.txt does not exist. The check avoids calling Close on null inside
                // the catch.
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Writes every field to CaseDirectory\indat.txt in the format the directory constructor
        /// reads. The directory is created first and any existing file is deleted, so the file is
        /// rebuilt from the current field values rather than merged with old content. Every key
        /// written here has a matching case label in the loading switch.
        /// </summary>
        public void SaveIndatFile(string CaseDirectory)
        {

            // q is the double-quote character. q.ToString() + text + q.ToString() wraps a value,
            // so F6Gap "0.00" is written as 0.00 between quote marks.
            char q = '"';
            // Makes sure the directory exists, so the StreamWriter constructor below has somewhere
            // to create the file.
            Helper.CreateDir(CaseDirectory);
            string filename = CaseDirectory + "\\indat.txt";
            // Removes any previous file, so the result holds only the lines written below.
            Helper.DeleteFile(filename);

            // The using block flushes and closes the writer even if a WriteLine throws. Exceptions
            // are not caught here and reach the caller, unlike in the loading constructor.
            using (StreamWriter outputFile = new StreamWriter(filename))
            {
                // Each key is written quoted on its own line, followed by its value line or lines.
                // The key text must equal the constructor's case label exactly, or that value will
                // not load back.
                outputFile.WriteLine(q.ToString() + "IndatVersion" + q.ToString());
                outputFile.WriteLine(q.ToString() + IndatVersion + q.ToString());
                outputFile.WriteLine(q.ToString() + "WPSindat" + q.ToString());
                // Integers are written with System.Convert.ToString and no quotes, which is the
                // form Convert.ToInt32 parses back.
                outputFile.WriteLine(System.Convert.ToString(WPSindat));
                outputFile.WriteLine(q.ToString() + "F3PowerSourceIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F3PowerSourceIndex));
                outputFile.WriteLine(q.ToString() + "F3WeldingGunIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F3WeldingGunIndex));
                outputFile.WriteLine(q.ToString() + "F3WeldCableIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F3WeldCableIndex));
                outputFile.WriteLine(q.ToString() + "F3WeldCableLength" + q.ToString());
                // Text fields are written between quotes exactly as stored. A null string field
                // becomes an empty value between the two quotes.
                outputFile.WriteLine(q.ToString() + F3WeldCableLength + q.ToString());
                outputFile.WriteLine(q.ToString() + "F3WeldReturnIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F3WeldReturnIndex));
                outputFile.WriteLine(q.ToString() + "F3WeldReturnLength" + q.ToString());
                outputFile.WriteLine(q.ToString() + F3WeldReturnLength + q.ToString());
                outputFile.WriteLine(q.ToString() + "F3WireFeedSystemIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F3WireFeedSystemIndex));
                outputFile.WriteLine(q.ToString() + "F3CableR" + q.ToString());
                outputFile.WriteLine(q.ToString() + F3CableR + q.ToString());
                outputFile.WriteLine(q.ToString() + "F3CableL" + q.ToString());
                outputFile.WriteLine(q.ToString() + F3CableL + q.ToString());

                outputFile.WriteLine(q.ToString() + "F4MaterialIndex" + q.ToString());
                // F4 integers use the same bare form as the F3 indexes. With defaults,
                // F4JointConfigurationIndex and F4WeldPositionIndex are written as 1.
                outputFile.WriteLine(System.Convert.ToString(F4MaterialIndex));
                outputFile.WriteLine(q.ToString() + "F4PlateThicknessPlate1" + q.ToString());
                outputFile.WriteLine(q.ToString() + F4PlateThicknessPlate1 + q.ToString());
                outputFile.WriteLine(q.ToString() + "F4PlateThicknessPlate2" + q.ToString());
                outputFile.WriteLine(q.ToString() + F4PlateThicknessPlate2 + q.ToString());
                outputFile.WriteLine(q.ToString() + "F4JointConfigurationIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F4JointConfigurationIndex));
                outputFile.WriteLine(q.ToString() + "F4WeldPositionIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F4WeldPositionIndex));
                outputFile.WriteLine(q.ToString() + "F4WeldSizeThroat" + q.ToString());
                outputFile.WriteLine(q.ToString() + F4WeldSizeThroat + q.ToString());
                outputFile.WriteLine(q.ToString() + "F4WeldSizeLeg" + q.ToString());
                outputFile.WriteLine(q.ToString() + F4WeldSizeLeg + q.ToString());
                outputFile.WriteLine(q.ToString() + "F4WeldingClassIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F4WeldingClassIndex));

                outputFile.WriteLine(q.ToString() + "F5WireTypeNameIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F5WireTypeNameIndex));
                // Two value lines under one key, in the order the constructor reads them:
                // F5WireDiameterIndex, then F5WireDiameterIndex2. With defaults this writes the
                // key line, then 1, then 2.
                outputFile.WriteLine(q.ToString() + "F5WireDiameterIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F5WireDiameterIndex));
                outputFile.WriteLine(System.Convert.ToString(F5WireDiameterIndex2));
                // Same two-line layout. With defaults the key line is followed by 1 and then 0.
                outputFile.WriteLine(q.ToString() + "F5WireStandardIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F5WireStandardIndex));
                outputFile.WriteLine(System.Convert.ToString(F5WireStandardIndex2));
                outputFile.WriteLine(q.ToString() + "F5ShieldingGasIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F5ShieldingGasIndex));
                outputFile.WriteLine(q.ToString() + "F5ShieldingGasPercent" + q.ToString());
                outputFile.WriteLine(q.ToString() + F5ShieldingGasPercent + q.ToString());
                outputFile.WriteLine(q.ToString() + "F5ShieldingGasInputType" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F5ShieldingGasInputType));
                outputFile.WriteLine(q.ToString() + "F5ProcessModeIndex" + q.ToString());
                outputFile.WriteLine(System.Convert.ToString(F5ProcessModeIndex));

                // F6 values are written between quotes exactly as stored. The F6Loc default
                // becomes one line, 0,0 in quotes, with its comma intact.
                outputFile.WriteLine(q.ToString() + "F6WeldSpeed" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6WeldSpeed + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6WireFeedSpeed" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6WireFeedSpeed + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6EE" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6EE + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6V" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6V + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6DP" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6DP + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6TA" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6TA + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6PD" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6PD + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6Loc" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6Loc + q.ToString());
                outputFile.WriteLine(q.ToString() + "F6Gap" + q.ToString());
                outputFile.WriteLine(q.ToString() + F6Gap + q.ToString());

                // F7 values keep their stored formatting, so "0.0060" is written with four
                // decimals and reads back identical.
                outputFile.WriteLine(q.ToString() + "F7OperationCost" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7OperationCost + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7ConsumablePrice" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7ConsumablePrice + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7GasPrice" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7GasPrice + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7ElectricityCost" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7ElectricityCost + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7MaintenanceCostRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7MaintenanceCostRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7MaintenanceCostManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7MaintenanceCostManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7InvestmentCostRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7InvestmentCostRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7InvestmentCostManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7InvestmentCostManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7GasFlow" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7GasFlow + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7ArcEfficiencyRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7ArcEfficiencyRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7ArcEfficiencyManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7ArcEfficiencyManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7InvestmentRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7InvestmentRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7PaybackTimeRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7PaybackTimeRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7InterestRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7InterestRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7InvestmentManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7InvestmentManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7PaybackTimeManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7PaybackTimeManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7InterestManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7InterestManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7ProductionTimeManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7ProductionTimeManual + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7ProductionTimeRobotic" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7ProductionTimeRobotic + q.ToString());
                outputFile.WriteLine(q.ToString() + "F7WeldSpeedManual" + q.ToString());
                outputFile.WriteLine(q.ToString() + F7WeldSpeedManual + q.ToString());

                // Empty F8 fields still get their key and a quoted empty value line, so every key
                // is present in the file.
                outputFile.WriteLine(q.ToString() + "F8WPSNo" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8WPSNo + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Date" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Date + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8AdditionalSpecification" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8AdditionalSpecification + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8MadeBy" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8MadeBy + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Customer" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Customer + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Project" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Project + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Preheat" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Preheat + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8MaxInterpassTemperature" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8MaxInterpassTemperature + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8WeldingPlace" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8WeldingPlace + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Backing" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Backing + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Fixture" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Fixture + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8GougingElectrod" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8GougingElectrod + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8ElectrodDiam" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8ElectrodDiam + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Gouging" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Gouging + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8GougingPreheat" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8GougingPreheat + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8AirPressure" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8AirPressure + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Grinding" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Grinding + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Tacking" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Tacking + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8TackingPreheat" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8TackingPreheat + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8LengthOfTacking" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8LengthOfTacking + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8NoOfRunsInTacking" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8NoOfRunsInTacking + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8TackingPerMeter" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8TackingPerMeter + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8TackingPosition" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8TackingPosition + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8DryingOfConsumables" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8DryingOfConsumables + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8JointPrepar" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8JointPrepar + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Cleaning" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Cleaning + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Consumables" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Consumables + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Classification" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Classification + q.ToString());
                // With defaults this is the only F8 value line that has text between its quotes
                // (DC+).
                outputFile.WriteLine(q.ToString() + "F8Polarity" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Polarity + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8Weaving" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8Weaving + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8PostTemperature" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8PostTemperature + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8PostTemperatureDiff" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8PostTemperatureDiff + q.ToString());
                outputFile.WriteLine(q.ToString() + "F8HoldingTimeMin" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8HoldingTimeMin + q.ToString());
                // Last pair written. With 89 keys at two lines each, plus one extra line for each
                // of the two double-valued F5 keys, a saved file has 180 lines when the using
                // block closes it.
                outputFile.WriteLine(q.ToString() + "F8HoldingTimeMax" + q.ToString());
                outputFile.WriteLine(q.ToString() + F8HoldingTimeMax + q.ToString());
            }
        }
    }

}
