using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;

using ABB.Robotics.RobotStudio;
using RWStation = ABB.Robotics.RobotStudio.Stations;
using RWStationForms = ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Controllers.RapidDomain;
using rwEnvir = ABB.Robotics.RobotStudio.Environment;
using UIEnvironment = ABB.Robotics.RobotStudio.Environment.UIEnvironment;
using CommandBarButton = ABB.Robotics.RobotStudio.Environment.CommandBarButton;
using CommandBarComboBox = ABB.Robotics.RobotStudio.Environment.CommandBarComboBox;

using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using ABB.Robotics.Math;
using ProcessPac.CAPI;

namespace ProcessPac
{
  public sealed class Helper
  {
      private static bool _processBarStarted = false;


      //////////////////////////////////////////////////////////////////////////////////////
      //--------------------------------------------------------------------------------
      // Get directory and file paths.
      // --------------------------------------------------------------------------------
      public static String PPManualFolder
      {
          get
          {
              // The help folder sits beside the add-in assembly, whatever the working directory.
              return(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Help\\");
          }//get
      }

      /// <summary>
      /// Get the filepath for the PDF manual.
      /// </summary>
      public static String PPManualPdf
      {
          get
          {
              return (PPManualFolder + "ArcWeldingPowerPac.pdf");
          }//get
      }

      /// <summary>
      /// Get the filepath for the CHM manual.
      /// </summary>
      public static String PPManualChm
      {
          get
          {
              return (PPManualFolder + "ArcWeldingPowerPac.chm");
          }//get
      }

      /// <summary>
      /// Name of the application, e.g. used as caption of message boxes.
      /// </summary>
      static public String ApplicationFullName
      {
          get { return "ArcWelding"; }
      }//property


      //--------------------------------------------------------------------------------
      // Convenient methods
      //--------------------------------------------------------------------------------
      /// <summary>
      /// Gets the Station. Will not only return a station in RobotWare - it also works on
      /// the add-in's station.
      /// </summary>
      /// <returns>Returns a Station object.</returns>
      public static RWStation.Station GetStation()
      {
          try
          {
              // Returns null when the active project is not a Station, because the failed cast is
              // caught.
              return (RWStation.Station)Project.ActiveProject;
          }//try
          catch (Exception)
          {
          }//catch
          return null;
      }//GetStation()


      /// <summary>
      /// Get the 3D graphic control.
      /// </summary>
      /// <returns></returns>
      public static RWStationForms.GraphicControl GetGraphicControl()
      {
          // Returns the first 3D view found, or null when none is open.
          foreach (rwEnvir.Window window in rwEnvir.UIEnvironment.Windows)
          {
              if (window.Control is RWStationForms.GraphicControl)
              {
                  return (RWStationForms.GraphicControl)window.Control;
              }//if
          }//foreach
          return null;
      }//GetGraphicControl()


      public static void SetViewCenter(ABB.Robotics.Math.Vector3 ViewCenter)
      {
          // Every graphics view that can take focus is re-centred on the same point.
          foreach (rwEnvir.Window window in rwEnvir.UIEnvironment.Windows)
          {
              if (window.Control is RWStationForms.GraphicControl)
              {
                  RWStationForms.GraphicControl graphController = (RWStationForms.GraphicControl)window.Control;
                  if (graphController.CanFocus)
                  {
                      graphController.ViewCenter(ViewCenter, 0.15f);
                  }//if
              }//if
          }//foreach
      }//SetViewCenter()


      /// <summary>
      /// Adds a window to another tool window as a new tab.
      /// </summary>
      /// <param name="TargetWindowId">Target Window, that shall be used as starting point</param>
      /// <param name="WindowToAdd">Window, to be added to the target window</param>
      /// <returns>true if OK</returns>
      public static bool AddToToolWindowAsTabbed(String TargetWindowId, rwEnvir.ToolWindow WindowToAdd)
      {
          bool ok = true;
          try
          {
              // A missing target window makes this return false without touching WindowToAdd.
              rwEnvir.ToolWindow tgtTW = (rwEnvir.ToolWindow)UIEnvironment.Windows[TargetWindowId];
              if (tgtTW != null)
              {
                  //remove window from previous pacage version
                  Helper.RemoveWindowsByID(WindowToAdd.Id);

                  UIEnvironment.Windows.AddTabbed(WindowToAdd, tgtTW);
              }//if
              else
              {
                  ok = false;
              }//else
          }//try
          catch
          {
              try
              {
                  // On failure the window is pulled out again so no half-added window is left
                  // behind, and false is returned.
                  UIEnvironment.Windows.Remove(WindowToAdd);
              }//try
              catch (Exception)
              {
              }//catch

              ok = false;
          }//catch

          return ok;
      }//AddToToolWindowAsTabbed()


      /// <summary>
      /// Removes all windows in the window colection with the defined ID.
      /// </summary>
      /// <param name="windowsID">ID of the window that shall be removed</param>
      public static void RemoveWindowsByID(Object windowsID)
      {
          try
          {
              // Every ToolWindow with this Id is removed, not only the first match; errors are
              // swallowed.
              foreach (rwEnvir.ToolWindow window in UIEnvironment.Windows.FindWindows<rwEnvir.ToolWindow>(windowsID))
              {
                  UIEnvironment.Windows.Remove(window);
              }//foreach
          }//try
          catch (Exception)
          {
          }//catch
      }//RemoveWindowsByID()


      /// <summary>
      /// Removes all windows in the window colection with the ID of the supplied tool window.
      /// </summary>
      /// <param name="tw">toolwindow that shall be removed</param>
      public static void RemoveWindowsByObject(rwEnvir.ToolWindow tw)
      {
          try
          {
              foreach (rwEnvir.ToolWindow window in UIEnvironment.Windows.FindWindows<rwEnvir.ToolWindow>(tw.Id))
              {
                  UIEnvironment.Windows.Remove(window);
              }//foreach
          }//try
          catch (Exception)
          {
          }//catch
      }//RemoveWindowsByObject()


      /// <summary>
      /// Activate the supplied window if possible.
      /// </summary>
      /// <param name="w"></param>
      public static void SetWindowActive(rwEnvir.Window w)
      {
          try
          {
              rwEnvir.Window.ActiveWindow = (w);
          }//try
          catch (Exception ex)
          {
              // This debug overload has an empty body, so activation failures are silently
              // dropped.
              OutputLogDebug("ActivateWindow", ex);
          }//catch
      }//SetWindowActive()


      /// <summary>
      /// Opens the global progress bar
      /// </summary>
      public static void StartProgressBar()
      {
          // The flag keeps repeated starts from opening a second progress pane; one stop closes it
          // regardless of how many starts came before.
          if (!_processBarStarted)
          {
              ProcessPac.Common.ThreadedProgressPane.StartProgressBar();
              _processBarStarted = true;
          }//if
      }//StartProgressBar()


      /// <summary>
      /// Stops the global progress bar
      /// </summary>
      public static void StopProgressBar()
      {
          if (_processBarStarted)
          {
              ProcessPac.Common.ThreadedProgressPane.StopProgressBar();
              _processBarStarted = false;
          }//if
      }//StopProgressBar()


      /// <summary>
      /// Collect all Rapid symbols within the task that are
      /// using the specified data type.
      /// </summary>
      /// <param name="tk">Task where search RAPID symbol</param>
      /// <param name="DataTypeName">RAPID data type to search for</param>
      /// <returns>List of all data type</returns>
      public static String[] GetDataNamesByDataType(RWStation.RsTask tk, String DataTypeName)
      {
          String[] dataNames = new String[] { };

          // This goes through the add-in's virtual controller lookup to reach the controller task;
          // only failures inside the search are swallowed, and an empty array is returned then.
          LgVcTask my_dll_task = new LgVcTask(MainClass.myVc.RsVirtControllers.FindRsControllerInfo(tk.Parent as RWStation.RsIrc5Controller).VirtController, tk.Name);
          if (my_dll_task != null)
          {
              try
              {
                  // Calls the overload that takes a controller Task.
                  dataNames = GetDataNamesByDataType(my_dll_task.VcTask, DataTypeName);
              }//try
              catch (Exception)
              {
              }//catch
          }//if
          return dataNames;
      }//GetDataNamesByDataType()


      /// <summary>
      /// Collect all Rapid symbols within the task that are
      /// using the specified data type.
      /// </summary>
      /// <param name="tk">Task where search RAPID symbol</param>
      /// <param name="DataTypeName">RAPID data type to search for</param>
      /// <returns>List of all data type</returns>
      public static String[] GetDataNamesByDataType(Task tk, String DataTypeName)
      {
          // Two searches over the same symbol types are combined, one by scope and one by block;
          // both set InUse false and they differ only in SearchMethod.
          RapidSymbolSearchProperties propNotInUse = RapidSymbolSearchProperties.CreateDefault();
          RapidSymbolSearchProperties propInUse = RapidSymbolSearchProperties.CreateDefault();

          propNotInUse.Types = SymbolTypes.Constant | SymbolTypes.Persistent | SymbolTypes.Variable;
          propNotInUse.InUse = false;
          propNotInUse.Recursive = true;
          propNotInUse.SearchMethod = SymbolSearchMethod.Scope;

          propInUse.Types = SymbolTypes.Constant | SymbolTypes.Persistent | SymbolTypes.Variable;
          propInUse.InUse = false;
          propInUse.Recursive = true;
          propInUse.SearchMethod = SymbolSearchMethod.Block;

          List<String> symNames = new List<String>();

          RapidSymbol[] notInUseSymbols = tk.SearchRapidSymbol(propNotInUse, DataTypeName, String.Empty);
          RapidSymbol[] InUseSymbols = tk.SearchRapidSymbol(propInUse, DataTypeName, String.Empty);

          // Results are appended without removing duplicates, so a symbol found by both searches
          // appears twice.
          foreach (RapidSymbol sym in notInUseSymbols)
          {
              symNames.Add(sym.Name);
          }//foreach

          foreach (RapidSymbol sym in InUseSymbols)
          {
              symNames.Add(sym.Name);
          }//foreach

          return symNames.ToArray();
      }//GetDataNamesByDataType()


      //Clean jointtarget values
      public static double[] CleanJointValues(double[] jointValues)
      {
          double[] cleanJointValues = new double[jointValues.Length];
          for (int i = 0; i < jointValues.Length; i++)
          {
              if (double.IsNaN(jointValues[i]))
              {
                  // NaN joints become 0.0; all other values, infinities included, are copied as
                  // they are.
                  cleanJointValues[i] = 0.0;
              }
              else
              {
                  cleanJointValues[i] = jointValues[i];
              }//else

          }//for i

          return cleanJointValues;
      }//CleanJointValues()


      /// <summary>
      /// Start an undo step or append to the last one so that an entire add-in operation
      /// can be executed with only one undo possibility.
      /// </summary>
      /// <param name="Name">Undo step name</param>
      /// <param name="AppendIfPossible">If true, append to the latest undo step when there is one.</param>
      public static void UndoStepStart(string Name, bool AppendIfPossible)
      {
          // The wait cursor is reset in UndoStepEnd, so every start must be paired with an end.
          Cursor.Current = Cursors.WaitCursor;    //stop users from interacting with Robot Studio

          // Appending to the newest step merges this operation into the previous one, so one undo
          // reverts both.
          if (AppendIfPossible && ABB.Robotics.RobotStudio.Project.UndoContext.NumUndoSteps > 0)
          {
              //latest undo step is the first entry in the array.
              String[] Undo = ABB.Robotics.RobotStudio.Project.UndoContext.GetUndoNames();
              // GetUndoNames lists the newest step first, so index 0 is the latest.
              ABB.Robotics.RobotStudio.Project.UndoContext.AppendToUndoStep(Undo[0]);
          }//if
          else if (ABB.Robotics.RobotStudio.Project.UndoContext.IsInUndoStep)
          {
              ABB.Robotics.RobotStudio.Project.UndoContext.CurrentUndoStepName = Name;
              ABB.Robotics.RobotStudio.Project.UndoContext.AppendToUndoStep(Name);
          }//else if
          else
          {
              ABB.Robotics.RobotStudio.Project.UndoContext.BeginUndoStep(Name);
          }//else
      }//UndoStepStart()


      /// <summary>
      /// End the Undo step and let the user undo again.
      /// Note! Only one undo step can be added if more than one undo steps are being added none of them
      /// will work in RS 5.12 and before.
      /// In RS 5.13 this problem should be solved.
      /// </summary>
      /// <param name="ClearUndoBuffer">If true will clear the Undo buffer on last operation</param>
      public static void UndoStepEnd(Boolean ClearUndoBuffer)
      {
          Cursor.Current = Cursors.Default;       //allow user to interact again
          if (ClearUndoBuffer)
          {
              // Cancelling without undo discards the recorded step while keeping the changes;
              // EndUndoStep still runs afterwards.
              ABB.Robotics.RobotStudio.Project.UndoContext.CancelUndoStep(CancelUndoStepType.CancelWithoutUndo);
          }//if
          ABB.Robotics.RobotStudio.Project.UndoContext.EndUndoStep();
      }//UndoStepEnd()


      //////////////////////////////////////////////////////////////////////////////////////
      //--------------------------------------------------------------------------------
      // Output to log
      // --------------------------------------------------------------------------------
      public static void OutputLog(Exception ex)
      {
          OutputLog("", ex);
      }

      /// <summary>
      /// Outputs an exception with own header on the Output pane.
      /// </summary>
      /// <param name="header">Description of what function was used to fire exception.</param>
      /// <param name="ex">Detailed exception</param>
      public static void OutputLog(string header, Exception ex)
      {
          // Always logged as Error; only the exception message is kept, not the stack trace.
          OutputLog(LogMessageSeverity.Error, header, ex.Message);
      }//OutputLog()
      
      public static void OutputLogDebug(string header, Exception ex)
      {
      }

      public static void OutputLogDebug(Exception ex)
      {
          OutputLogDebug("", ex);
      }//OutputLogDebug()

      public static void OutputLogDebug(String Text)
      {
      }//OutputLogDebug()

      public static void OutputLogDebug(String Header, String Text)
      {
      }//OutputLogDebug()

      /// <summary>
      /// Adds a new log message with supplied header, level off servance and text to the Output pane.
      /// </summary>
      /// <param name="Severity">What level of severance of the message.</param>
      /// <param name="Header">Describes where it occured</param>
      /// <param name="Text">Describes the error</param>
      public static void OutputLog(LogMessageSeverity Severity, string Header, string Text)
      {
          // Header and Text are joined with a single space, so an empty header leaves a leading
          // space.
          Logger.AddMessage(new LogMessage(Header + " " + Text, UIHelper.TextApplicationName, Severity));
      }//OutputLog()

      /// <summary>
      /// Adds a new log message with supplied level of severance and text to the Output pane.
      /// </summary>
      public static void OutputLog(LogMessageSeverity Severity, string Text)
      {
          Logger.AddMessage(new LogMessage(Text, UIHelper.TextApplicationName, Severity));
      }//OutputLog()


      public static void CreateSyncToVcLogMessage(String Header, List<ABB.Robotics.RobotStudio.Stations.SyncLogMessage> MessageList, Boolean LogErrorsOnly)
      {
          for (int i = 0; i < MessageList.Count; i++)
          {
              // A null entry would throw on StringArguments below.
              ABB.Robotics.RobotStudio.Stations.SyncLogMessage LogMessage = MessageList[i] as ABB.Robotics.RobotStudio.Stations.SyncLogMessage;

              string Str = string.Empty;
              for (int m = 0; m < LogMessage.StringArguments.Count; m++)
              {
                  // Each argument is prefixed with a space so they follow the Id as separate
                  // words.
                  Str = Str + " " + LogMessage.StringArguments[m];
              }//for m

              // Non-short-circuit '&' is used, with the same result as '&&' for bools; with
              // LogErrorsOnly only Error entries are logged, and entries of other severities are
              // never logged.
              if ((LogMessage.Severity == ABB.Robotics.RobotStudio.Stations.LogEntrySeverity.Information) & !(LogErrorsOnly))
              {
                  ABB.Robotics.RobotStudio.Logger.AddMessage(new ABB.Robotics.RobotStudio.LogMessage(Header + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + LogMessage.Id + Str, UIHelper.TextApplicationName, ABB.Robotics.RobotStudio.LogMessageSeverity.Information));
              }//if Info
              else if ((LogMessage.Severity == ABB.Robotics.RobotStudio.Stations.LogEntrySeverity.Warning) & !(LogErrorsOnly))
              {
                  ABB.Robotics.RobotStudio.Logger.AddMessage(new ABB.Robotics.RobotStudio.LogMessage(Header + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + LogMessage.Id + Str, UIHelper.TextApplicationName, ABB.Robotics.RobotStudio.LogMessageSeverity.Warning));
              }//if Warning
              else if (LogMessage.Severity == ABB.Robotics.RobotStudio.Stations.LogEntrySeverity.Error)
              {
                  ABB.Robotics.RobotStudio.Logger.AddMessage(new ABB.Robotics.RobotStudio.LogMessage(Header + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + LogMessage.Id + Str, UIHelper.TextApplicationName, ABB.Robotics.RobotStudio.LogMessageSeverity.Error));
              }//if Error
          }//for
      }//CreateSyncToVcLogMessage()

      public static void CreateSyncToVcLogMessage2(String Header, List<ABB.Robotics.RobotStudio.Stations.SyncLogMessage> MessageList, Boolean LogErrorsOnly)
      {
          for (int i = 0; i < MessageList.Count; i++)
          {
              ABB.Robotics.RobotStudio.Stations.SyncLogMessage LogMessage = MessageList[i] as ABB.Robotics.RobotStudio.Stations.SyncLogMessage;

              string Str = string.Empty;
              for (int m = 0; m < LogMessage.StringArguments.Count; m++)
              {
                  Str = Str + " " + LogMessage.StringArguments[m];
              }//for m

              if ((LogMessage.Severity == ABB.Robotics.RobotStudio.Stations.LogEntrySeverity.Information) & !(LogErrorsOnly))
              {
                  ABB.Robotics.RobotStudio.Logger.AddMessage(new ABB.Robotics.RobotStudio.LogMessage(Header + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + LogMessage.Id + Str, UIHelper.TextApplicationName, ABB.Robotics.RobotStudio.LogMessageSeverity.Information));
              }//if Info
              else if ((LogMessage.Severity == ABB.Robotics.RobotStudio.Stations.LogEntrySeverity.Warning) & !(LogErrorsOnly))
              {
                  ABB.Robotics.RobotStudio.Logger.AddMessage(new ABB.Robotics.RobotStudio.LogMessage(Header + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + LogMessage.Id + Str, UIHelper.TextApplicationName, ABB.Robotics.RobotStudio.LogMessageSeverity.Warning));
              }//if Warning
              else if (LogMessage.Severity == ABB.Robotics.RobotStudio.Stations.LogEntrySeverity.Error)
              {
                  ABB.Robotics.RobotStudio.Logger.AddMessage(new ABB.Robotics.RobotStudio.LogMessage(Header + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + LogMessage.Id + Str, UIHelper.TextApplicationName, ABB.Robotics.RobotStudio.LogMessageSeverity.Error));
              }//if Error
          }//for
      }//CreateSyncToVcLogMessage2()

      //////////////////////////////////////////////////////////////////////////////////////
      //--------------------------------------------------------------------------------
      // Message box handling
      // --------------------------------------------------------------------------------

      public static void ShowPPMessageBox(String msg)
      {
          if (msg != null)
          {
              MessageBox.Show(msg, Helper.ApplicationFullName);
          }//if
      }//ShowPPMessageBox()


      public static DialogResult ShowPPMessageBox(String msg, MessageBoxButtons msgBtn)
      {
          if (msg != null)
          {
              return MessageBox.Show(msg, Helper.ApplicationFullName, msgBtn);
          }//if
          else
          {
              //should never happen, but need return value
              return DialogResult.Yes;
          }//else
      }//ShowPPMessageBox()


      public static DialogResult ShowPPMessageBox(string msg, MessageBoxButtons msgBtn, MessageBoxIcon msgIcon)
      {
          if (msg != null)
          {
              return MessageBox.Show(msg, Helper.ApplicationFullName, msgBtn, msgIcon);
          }//if
          else
          {
              //should never happen, but need return value
              return DialogResult.Yes;
          }//else
      }//ShowPPMessageBox()


      public static DialogResult ShowPPMessageBox(IWin32Window owner, String msg, MessageBoxButtons msgBtn, MessageBoxIcon msgIcon)
      {
          if (msg != null)
          {
              return MessageBox.Show(owner, msg, Helper.ApplicationFullName, msgBtn, msgIcon);
          }//if
          else
          {
              //should never happen, but need return value
              return DialogResult.Yes;
          }//else
      }//ShowPPMessageBox()

      /// <summary>
      /// Create a directory(folder)
      /// </summary>
      /// <param name="DirName">Directory name and path</param>
      public static void CreateDir(String DirName)
      {
          try
          {
              System.IO.Directory.CreateDirectory(DirName);
          }//try
          catch (Exception ex)
          {
              OutputLog(Properties.Resources.OUTPUT_CreateDirectory + ", ", ex);
          }//catch
      }//

      /// <summary>
      /// Delete a file
      /// </summary>
      /// <param name="FileName">File name including path</param>
      public static void DeleteFile(String FileName)
      {
          try
          {
              if (System.IO.File.Exists(FileName))
              {
                  // Clearing attributes first lets read-only files be deleted.
                  System.IO.File.SetAttributes(FileName, FileAttributes.Normal);
                  System.IO.File.Delete(FileName);
              }//if
          }//try
          catch (Exception ex)
          {
              OutputLog(Properties.Resources.OUTPUT_DeleteFile + ", ", ex);
          }//catch
      }//

      /// <summary>
      /// Remove any non-valid entries before entering a value in to a Rapid parameter
      /// </summary>
      /// <param name="Value">Should be used to return the value you want to enter in the parameter</param>
      /// <param name="CheckDuringEnter">Used to run every time a new character has been entered that should be checked during enter, same as when running it on lost focus but medium severance</param>
      /// <returns>returns true or false if the operation is successful or not</returns>
      public static String RapidNumValue(String Value, String DefaultValue, Boolean CheckDuringEnter)
      {
          // While typing, a lone sign is let through so the user can continue entering a number.
          if ((Value == "-") & CheckDuringEnter) return Value;
          if ((Value == "+") & CheckDuringEnter) return Value;

          String RetVal;

          try
          {
              if (CheckDuringEnter)
              {
                  // A trailing separator is kept as typed during entry, since decimal.Parse would
                  // reject or drop it before the next digit arrives.
                  if (Value.EndsWith("."))
                  {
                      RetVal = Value;
                  }//if
                  else if (Value.EndsWith(","))
                  {
                      RetVal = Value;
                  }//else if
                  else
                  {
                      //Use "."
                      char charToReplace = ',';
                      char replaceChar = '.';
                      // A comma is treated as the decimal separator and the value is written back
                      // in invariant format, so "1,50" becomes "1.50".
                      RetVal = decimal.Parse(Value.Replace(charToReplace, replaceChar), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                  }//else
              }//if
              else
              {
                  //Use "."
                  char charToReplace = ',';
                  char replaceChar = '.';
                  // On final check a trailing separator is no longer tolerated; "5." parses to "5"
                  // and unparsable text gives DefaultValue plus a warning in the log.
                  RetVal = decimal.Parse(Value.Replace(charToReplace, replaceChar), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
              }//else
          }//try
          catch (Exception ex)
          {
              OutputLog(LogMessageSeverity.Warning, Properties.Resources.OUTPUT_InvalidNumEntry, ex.Message);
              RetVal = DefaultValue;
          }//catch

          return RetVal;
      }//RapidNumValue()


      public static double ConvertToDouble(String Value, double DefaultValue)
      {
          try
          {
              return double.Parse(Value, CultureInfo.InvariantCulture);
          }//try
          catch
          {
              return DefaultValue;
          }//catch
      }//ConvertToDouble()


      public static float ConvertToFloat(String Value, float DefaultValue)
      {
          try
          {
              return float.Parse(Value, CultureInfo.InvariantCulture);
          }//try
          catch
          {
              return DefaultValue;
          }//catch
      }//ConvertToFloat()


      /// <summary>
      /// Checks if a value is a rapid number value.
      /// </summary>
      /// <param name="Value"></param>
      public static bool IsRapidNumValue(string Value)
      {
          try
          {
              decimal.Parse(Value, CultureInfo.InvariantCulture);
              return true;
          }//try
          catch
          {
              return false;
          }//catch
      }//IsRapidNumValue()


      /// <summary>
      /// Checks if value is a rapid string value and sets correct type of information
      /// </summary>
      /// <param name="Value">Value is text to be changed.</param>
      /// <returns>Returns corrected string.</returns>
      public static string RapidStringValue(string Value)
      {
          return RapidStringValue(Value, false);
      }//RapidStringValue()


      /// <summary>
      /// Checks if value is a rapid string value and sets correct type of information
      /// </summary>
      /// <param name="Value">Value is text to be changed.</param>
      /// <param name="IfEmptyReturnQuotes">Forces a return string with two quotes if true. Also remove uneven quotes at beginning or end.</param>
      /// <returns>Returns corrected string.</returns>
      public static string RapidStringValue(string Value, bool IfEmptyReturnQuotes)
      {
          String RetVal = Value;

          //Check if there are any quotes anywhere already.
          bool Even = false;
          int Noq = GetNumberOfQuotes(RetVal, out Even);

          //If there are quotes
          if ((Noq > 0) & Even)
          {
              return RetVal;
          }//if
          else
          {
              //Check if some function has been used, if so leave it alone
              if (IsFunctionUsed(RetVal))
              {
                  return RetVal;
              }//if
          }//else

          // From here on the result is rebuilt from Value with every double quote stripped.
          RetVal = string.Empty;

          //If no quotes are used then new quotes should be added
          String Str = RemoveDoubleQuotes(Value);

          if (Str.Length > 0)
          {
              char Quote = '"';
              // Text longer than 80 characters is cut to its first 79 before quoting, so the
              // quoted result is at most 81 characters.
              if (Str.Length > 80)
              {
                  RetVal = Quote + Str.Remove(79) + Quote;
              }//if
              else
              {
                  RetVal = Quote + Str + Quote;
              }//else
          }//if
          else
          {
              // Empty input gives an empty string unless IfEmptyReturnQuotes is set, in which case
              // it gives two quote characters.
              if (IfEmptyReturnQuotes)
              {
                  System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                  strBuilder.Append('"', 2);

                  RetVal = strBuilder.ToString();
              }//if
          }//else

          return RetVal;
      }//RapidStringValue()


      //---------------------------------------------------------------------
      // Search for quotes and how many
      // --------------------------------------------------------------------
      static private int GetNumberOfQuotes(string InString, out bool EvenNumberOfQuotes)
      {
          char Quote = '"';
          int kk = 0;
          // Starts true and toggles on each quote, so zero quotes reports even.
          EvenNumberOfQuotes = true;

          for (int i = 0; i < InString.Length; i++)
          {
              if (InString[i] == Quote)
              {
                  kk++;
                  EvenNumberOfQuotes = !EvenNumberOfQuotes;
              }//if
          }//for i

          return kk;
      }//GetNumberOfQuotes()


      static private bool IsFunctionUsed(string InString)
      {
          char CharToCheck = '(';
          char CharToCheck2 = ')';
          bool Start = false;
          bool End = false;

          for (int i = 0; i < InString.Length; i++)
          {
              // Once a ')' has followed a '(', later '(' characters are ignored; "a)(b" is not a
              // call because ')' must come after '('.
              if ((InString[i] == CharToCheck) & !End)
              {
                  Start = true;
              }//if
              else if ((InString[i] == CharToCheck2) & Start)
              {
                  End = true;
              }//else if
          }//for i

          if (Start & End) return true;
          else return false;

      }//IsFunctionUsed()


      static public string RemoveDoubleQuotes(string Value)
      {
          String Output = string.Empty;
          // Value is trimmed before quotes are dropped, so surrounding whitespace is also lost; a
          // null Value throws.
          if (Value.Length > 0)
          {
              char Quote = '"';
              String Str = Value.Trim();

              for (int i = 0; i < Str.Length; i++)
              {
                  if (Str[i] != Quote)
                  {
                      Output = Output + Str[i];
                  }//if != Quote
              }//for i
          }//if

          return Output;
      }//RemoveDoubleQuotes()


      /// <summary>
      /// Removes the last numbers, if there are any, of a string until a non-number entry is found. 
      /// Example: Stud123, returns Stud and 123.
      /// If no numbers are added should Intex be 0.
      /// </summary>
      /// <param name="InString">String that should be edited</param>
      /// <param name="IndexNumber">Index of number end on the string</param>
      /// <returns>Returns new string</returns>
      static public string RemoveIndexNumber(string InString, out int IndexNumber)
      {
          IndexNumber = 0;
          String OutString = string.Empty;   //Declare a default output value, in case something happens
          String Digits = string.Empty;
          bool NotActive = true;

          if (InString.Length > 0)
          {
              String Str = InString.Trim();

              // Scans backwards from the end; digits are collected only until the first non-digit,
              // after which every character goes to OutString. Example: "Stud123" gives Digits
              // "321", IndexNumber 123 and "Stud".
              for (int i = Str.Length - 1; i >= 0; i--)
              {
                  if (char.IsDigit(Str[i]) & NotActive)
                  {
                      Digits = Digits + Str[i];
                  }//if
                  else
                  {
                      NotActive = false;
                      OutString = OutString + Str[i];
                  }//else
              }//for i
          }//if

          if (Digits.Length > 0)
          {
              //Reverse string
              IndexNumber = Convert.ToInt32(pvReverseString(Digits));
          }//if

          //Reverse string
          return (pvReverseString(OutString));
      }//RemoveIndexNumber


      /// <summary>
      /// Private - Reverse the order of a string
      /// </summary>
      /// <param name="In">String to reverse</param>
      /// <returns>New string</returns>
      static private string pvReverseString(string In)
      {
          string RetVal = string.Empty;   //Declare a default output value, in case something happens

          if (In.Length > 0)
          {
              for (int i = In.Length - 1; i >= 0; i--)
              {
                  RetVal = RetVal + In[i];
              }//for i
          }//if

          return RetVal;
      }//pvReverseString


      static public string TrimStringLengthKeepEnd(string InString, int MaxLength, bool RemoveFirstUnderscore)
      {
          String RetVal = InString;

          if (InString.Length > MaxLength)
          {
              // Keeps the last MaxLength characters; "Weld_Path_10" with MaxLength 8 gives
              // "_Path_10", which becomes "Path_10" when RemoveFirstUnderscore is set.
              RetVal = InString.Substring(InString.Length - MaxLength);
          }//if

          if (RemoveFirstUnderscore)
          {
              char Underscore = '_';
              if (RetVal.Length > 0 && RetVal[0] == Underscore)
              {
                  RetVal = RetVal.Remove(0, 1);
              }//if
          }//if

          return RetVal;
      }//TrimStringLengthKeepEnd()


      //////////////////////////////////////////////////////////////////////////////////////
      //--------------------------------------------------------------------------------
      // Commandbars
      // --------------------------------------------------------------------------------
      public static CommandBarButton GetCmdBarFreeHandMove()
      {
          return CommandBarButton.FromID("ViewFreehandModeMove");
      }//GetCmdBarFreeHandMove()


      public static CommandBarButton GetCmdBarFreeHandRotate()
      {
          return CommandBarButton.FromID("ViewFreehandModeRotate");
      }//GetCmdBarFreeHandRotate()


      public static CommandBarButton GetCmdBarFreeHandJogJoint()
      {
          return CommandBarButton.FromID("ViewFreehandModeJogJoint");
      }//GetCmdBarFreeHandJogJoint()


      public static CommandBarButton GetCmdBarViewTop()
      {
          return CommandBarButton.FromID("ViewViewTop");
      }//GetCmdBarViewTop()


      public static CommandBarButton GetCmdBarViewRight()
      {
          return CommandBarButton.FromID("ViewViewRight");
      }//GetCmdBarViewRight()


      public static CommandBarButton GetCmdBarViewFront()
      {
          return CommandBarButton.FromID("ViewViewFront");
      }//GetCmdBarViewFront()


      public static CommandBarButton GetCmdBarViewExamine()
      {
          return CommandBarButton.FromID("ViewExamine");
      }//GetCmdBarViewExamine()


      public static CommandBarButton GetCmdBarViewVisible()
      {
          return CommandBarButton.FromID("ViewVisible");
      }//GetCmdBarViewVisible()


      public static CommandBarButton GetCmdBarEditDelete()
      {
          return CommandBarButton.FromID("EditDelete");
      }//GetCmdBarEditDelete()


      public static CommandBarButton GetCmdBarEditRename()
      {
          return CommandBarButton.FromID("EditRename");
      }//GetCmdBarEditRename()


      public static CommandBarButton GetCmdBarEditCopy()
      {
          return CommandBarButton.FromID("EditCopy");
      }//GetCmdBarEditCopy()


      public static CommandBarButton GetCmdBarEditCut()
      {
          return CommandBarButton.FromID("EditCut");
      }//GetCmdBarEditCut()


      public static CommandBarButton GetCmdBarEditPaste()
      {
          return CommandBarButton.FromID("EditPaste");
      }//GetCmdBarEditPaste()


      public static CommandBarButton GetCmdBarJumpHome()
      {
          return CommandBarButton.FromID("JumpHome");
      }//GetCmdBarJumpHome()


      public static CommandBarButton GetCmdBarSetPosition()
      {
          return CommandBarButton.FromID("ToolSetPosition");
      }//GetCmdBarSetPosition()


      public static CommandBarButton GetCmdBarSimulatePlay()
      {
          return CommandBarButton.FromID("SimulationPlay");
      }//GetCmdBarSimulatePlay()


      public static CommandBarButton GetCmdBarSimulateReset()
      {
          return CommandBarButton.FromID("SimulationReset");
      }//GetCmdBarSimulateReset()


      public static CommandBarButton GetCmdBarViewSaveAsLibrary()
      {
          return CommandBarButton.FromID("FileSaveAsLibrary");
      }//GetCmdBarViewSaveAsLibrary()


      public static CommandBarButton GetCmdBarViewDisconnectLibrary()
      {
          return CommandBarButton.FromID("FileDisconnectLibrary");
      }//GetCmdBarViewDisconnectLibrary()


      public static CommandBarButton GetCmdBarModifyMechJoint()
      {
          return CommandBarButton.FromID("ToolMechanismJointJog");
      }//GetCmdBarModifyMechJoint()


      public static CommandBarButton GetCmdBarViewFreehandJogReorient()
      {
          return CommandBarButton.FromID("ViewFreehandModeJogReorient");
      }//GetCmdBarViewFreehandJogReorient()


      public static CommandBarButton GetCmdBarViewFreehandJogLinear()
      {
          return CommandBarButton.FromID("ViewFreehandModeJogLinear");
      }//GetCmdBarViewFreehandJogLinear()


      public static CommandBarComboBox GetCmdBarComboFreehandReference()
      {
          return CommandBarComboBox.FromID("ComboFreehandReference");
      }//GetCmdBarComboFreehandReference()


      public static CommandBarComboBox GetCmdBarComboActiveWorkObject()
      {
          return CommandBarComboBox.FromID("ActiveWorkObjectCombo");
      }//GetCmdBarComboActiveWorkObject()


      public static CommandBarComboBox GetCmdBarComboActiveTool()
      {
          return CommandBarComboBox.FromID("ActiveToolCombo");
      }//GetCmdBarComboActiveTool()


      //////////////////////////////////////////////////////////////////////////////////////
      //--------------------------------------------------------------------------------
      // Convert a DataGridViewCell to double
      // --------------------------------------------------------------------------------
      public static double ReadCellAsDouble(DataGridViewCell Cell, double DefaultValue)
      {
          try
          {
              string Str = Convert.ToString(Cell.Value);
              double Value = 0F;

              // TryParse uses the current culture; unparsable text returns DefaultValue, and
              // DefaultValue is written to the cell only when an exception is thrown.
              if (!double.TryParse(Str, out Value))
              {
                  Value = DefaultValue;
              }//if

              return Value;
          }//try
          catch
          {
              Cell.Value = DefaultValue;
              return DefaultValue;
          }//catch
      }//ReadCellAsDouble()


      public static bool ConvertCellValueToDouble(DataGridViewCell Cell, out double Value)
      {
          try
          {
              string Str = Convert.ToString(Cell.Value);
              if (Str != null)
              {
                  // double.Parse here uses the current culture, unlike ConvertToDouble, which uses
                  // the invariant culture.
                  double val = double.Parse(Str);
                  Value = val;
              }//if
              else
              {
                  // Convert.ToString on a null cell value yields an empty string, not null, so an
                  // empty cell reaches double.Parse and returns false.
                  Value = 0;
              }//else
              return true;
          }//try
          catch
          {
              Value = 0;
              return false;
          }//catch
      }//ConvertCellValueToDouble


      /// <summary>
      /// Adjust location so that form cannot be placed outside the desktop working area.
      /// If the form does not fit the region it will be placed as far up in the left corner 
      /// as possible with 10 pixels distance to the edge.
      /// Supplied location and desired form size will be used to find optimal screen.
      /// </summary>
      /// <param name="Location"></param>
      /// <param name="FormWidth">Desired form width</param>
      /// <param name="FormHeight">Desired form Height</param>
      /// <returns>position relative to the edge of the desktop region that will fit form</returns>
      public static System.Drawing.Point AdjustedFormStartLocation(int Location_X, int Location_Y, int FormWidth, int FormHeight)
      {
          // Fallback bounds of 0..900 by 900 apply only when no screen's working area contains
          // Location_X horizontally; the first matching screen wins and ends the search.
          int XMin = 0, XMax = 900, YMax= 900;

          for (int i = 0; i < Screen.AllScreens.GetLength(0); i++)
          {
              Screen Scr = Screen.AllScreens[i];
              if (Location_X >= Scr.WorkingArea.Location.X)
              {
                  if (Location_X <= Scr.WorkingArea.Location.X + Scr.WorkingArea.Size.Width)
                  {
                      XMin = Scr.WorkingArea.Location.X;
                      // YMax is the working-area height, not its bottom edge, so vertical clamping
                      // assumes the screen's working area starts at Y = 0.
                      YMax = Scr.WorkingArea.Size.Height;
                      XMax = XMin + Scr.WorkingArea.Size.Width;
                      break;
                  }//if
              }//if
          }//for i

          // When the form would spill past the right edge it is pulled back with a 50 pixel
          // margin; with XMax 1920 and width 600, a request at X 1500 becomes 1270.
          if (Location_X + FormWidth > XMax) Location_X = XMax - FormWidth - 50;
          // Applied after the right-edge rule, so a form wider than the screen ends up 10 pixels
          // from the left edge rather than off-screen to the left.
          if (Location_X < XMin + 10) Location_X = XMin + 10;

          if (Location_Y + FormHeight > YMax) Location_Y = YMax - FormHeight - 50;
          // The top limit is always 10, whatever screen was found.
          if (Location_Y < 10) Location_Y = 10;

          return new System.Drawing.Point(Location_X, Location_Y);
      }//AdjustedFormStartLocation()


      /// <summary>
      /// Adjust location so that form is palced in the middle of the screen defined by suppolied screen location.  
      /// </summary>
      /// <param name="Location"></param>
      /// <param name="FormWidth">Desired form width</param>
      /// <param name="FormHeight">Desired form Height</param>
      /// <returns>position relative to the edge of the desktop region</returns>
      public static System.Drawing.Point AdjustedFormStartLocation(int Location_X, int Location_Y, int FormWidth, int FormHeight, Boolean SetToCenterOfScreen)
      {
          int XMin = 0, XMax = 900, YMax= 900;

          for (int i = 0; i < Screen.AllScreens.GetLength(0); i++)
          {
              Screen Scr = Screen.AllScreens[i];
              if (Location_X >= Scr.WorkingArea.Location.X)
              {
                  if (Location_X <= Scr.WorkingArea.Location.X + Scr.WorkingArea.Size.Width)
                  {
                      XMin = Scr.WorkingArea.Location.X;
                      YMax = Scr.WorkingArea.Size.Height;
                      XMax = XMin + Scr.WorkingArea.Size.Width;
                      break;
                  }//if
              }//if
          }//for i

          // Integer division centres the form; with XMin 0, XMax 1920 and width 600, X becomes 960
          // - 300 = 660.
          Location_X = (XMin + XMax) / 2 - FormWidth / 2;
          Location_Y = YMax / 2 - FormHeight / 2;

          // Unlike the non-centring overload, no 50 pixel margin is subtracted here.
          if (Location_X + FormWidth > XMax) Location_X = XMax - FormWidth;
          if (Location_X < XMin + 10) Location_X = XMin + 10;

          // The left and top clamps run last, so a form larger than the screen is pinned 10 pixels
          // from the top-left corner.
          if (Location_Y + FormHeight > YMax) Location_Y = YMax - FormHeight;
          if (Location_Y < 10) Location_Y = 10;

          return new System.Drawing.Point(Location_X, Location_Y);
      }//AdjustedFormStartLocation()


      //Open defined help page
      public static void ShowSpecifiedHelpPage(Control ctrl, String pageKeyWords)
      {
          try
          {
              // Failures to open the manual, for example a missing CHM file, are ignored.
              Help.ShowHelp(ctrl, PPManualChm, pageKeyWords);
          }//try
          catch
          {
          }//catch
      }//ShowSpecifiedHelpPage()
  }//Helper class

}//namespace ProcessPac
