using System;
using System.Collections.Generic;
using System.Data;
using Excel;
using System.IO;
using System.Linq;

namespace TwoWireTools
{
	public class LoggerCatalogueParser
	{
		private DataSet tLoggerCatalogue;
		public bool IsValid { get; private set; }

		/*
		 * The constructor
		 */
		public LoggerCatalogueParser(Stream tStream, string sFilePath)
		{
			try
			{
                LogHelper.log.Info("Initializing TwoWireLoggerCatalogueParser");

				// Read the file
				IExcelDataReader excelReader = null;

				// Get the file's extension
				string extension = Path.GetExtension(sFilePath).ToLowerInvariant();

				// Get the reader for .xls files
				if (extension == ".xls")
				{
					excelReader = ExcelReaderFactory.CreateBinaryReader(tStream);
				}
				// Get the reader for .xlsx and.xlsm files
				else if (extension == ".xlsx" || extension == ".xlsm")
				{
					excelReader = ExcelReaderFactory.CreateOpenXmlReader(tStream);
				}
				
				excelReader.IsFirstRowAsColumnNames = true;
				try
				{
					this.tLoggerCatalogue = excelReader.AsDataSet();
				}
				finally
				{
					excelReader.Close();
				}

				this.IsValid = true;
			}
			catch (Exception e)
			{
                LogHelper.log.Error(e.Message, e);
				this.IsValid = false;
			}
		}

		/*
		 * Reads all internal events from the LoggerCatalogue worksheet
		 * that have a configuration and a symbolic name
		 *
		 * Return value: A list of ParsedInternalEvents
		 */
		public List<ParsedInternalEvent> GetInternalEvents()
		{
            LogHelper.log.Info("Parsing internal events");

			var rows = from myRow in tLoggerCatalogue.Tables["LoggerCatalogue"].AsEnumerable()
				   where !string.IsNullOrEmpty(myRow.Field<string>("Configuration")) &&
				   		!string.IsNullOrEmpty(myRow.Field<string>("Symbol (global)"))
				   select myRow;

			var events = new List<ParsedInternalEvent>();
			foreach (var row in rows)
			{
				var newEvent = new ParsedInternalEvent(
					row["Event Name"].ToString().Trim(),
					row["Configuration"].ToString().Trim(),
					row["Symbol (global)"].ToString().Trim(),
					row["Update Mode"].ToString().Trim(),
					row["Producer MCU"].ToString().Trim(),
					row["Producer Component"].ToString().Trim(),
					row["Symbol (local)"].ToString().Trim(),
					row["Description "].ToString().Trim(),
					row["Persistent Storage"].ToString().Trim(),
					row["Single Event Mapping "].ToString().Trim(),
					row["NAMUR Relevance"].ToString().Trim(),
					row["NAMUR Groups (fixed level)"].ToString().Trim(),
					row["NAMUR Groups (configurable level)"].ToString().Trim(),
					row["Display Message (HMI)                                                                                 Maximum number of characters =?"].ToString().Trim(),
					row["Group Nr"].ToString().Trim(),
					row["Event Nr"].ToString().Trim()
					);

				events.Add(newEvent);
			}
			return events;
		}

		/*
		 * Reads all event groups from the LoggerCatalogue worksheet.
		 * This function collects all internal events that have a
		 * specified NAMUR relevance and have no symbolic name. Those
		 * events are what we refer to as event groups.
		 *
		 * Return value: A list of ParsedEventGroups
		 */
		public List<ParsedEventGroup> GetEventGroups()
		{
            LogHelper.log.Info("Parsing event groups");

			var rows = from myRow in tLoggerCatalogue.Tables["LoggerCatalogue"].AsEnumerable()
				   where !string.IsNullOrEmpty(myRow.Field<string>("Event Name")) &&
							!string.IsNullOrEmpty(myRow.Field<string>("NAMUR Relevance")) &&
				   			string.IsNullOrEmpty(myRow.Field<string>("Symbol (global)"))
				   select myRow;

			var eventGroups = new List<ParsedEventGroup>();
			foreach (var row in rows)
			{
				var newEventGroup = new ParsedEventGroup(
					row["Event Name"].ToString().Trim(),
					row["Configuration"].ToString().Trim(),
					row["NAMUR Relevance"].ToString().Trim(),
					row["NAMUR Groups (fixed level)"].ToString().Trim(),
					row["NAMUR Groups (configurable level)"].ToString().Trim(),
					row["Group Nr"].ToString().Trim(),
					row["Event Nr"].ToString().Trim()
					);

				eventGroups.Add(newEventGroup);
			}
			return eventGroups;
		}

		/*
		 * Reads the content of the Cfg_NAMUR worksheet
		 *
		 * Return value: A list of ParsedNamurGroups
		 */
		public List<ParsedNamurGroup> GetConfigNamurGroups()
		{
            LogHelper.log.Info("Parsing configurable NAMUR groups");

			var rows = from myRow in tLoggerCatalogue.Tables["Cfg_NAMUR"].AsEnumerable()
				   select myRow;

			var namurGroups = new List<ParsedNamurGroup>();
			foreach (var row in rows)
			{
				string sIndex = row["Index"].ToString().Trim();
				string sName = row["Name"].ToString().Trim();
				string sDisplayMessageHmi = (row.Table.Columns.Contains("Display Message (HMI)")) ? row["Display Message (HMI)"].ToString().Trim() : sName;

				var parsedNamurGroup = new ParsedNamurGroup(sIndex, sName, sDisplayMessageHmi);
				namurGroups.Add(parsedNamurGroup);
			}
			
			return namurGroups;
		}

		/*
		 * Reads the content of the Fixed_NAMUR worksheet
		 *
		 * Return value: A list of ParsedNamurGroups
		 */
		public List<ParsedNamurGroup> GetFixedNamurGroups()
		{
            LogHelper.log.Info("Parsing fixed NAMUR groups");

			var rows = from myRow in tLoggerCatalogue.Tables["Fixed_NAMUR"].AsEnumerable()
				   select myRow;

			var namurGroups = new List<ParsedNamurGroup>();
			foreach (var row in rows)
			{
				string sIndex = row["Index"].ToString().Trim();
				string sName = row["Name"].ToString().Trim();
                string sDisplayMessageHmi = (row.Table.Columns.Contains("Display Message (HMI)")) ? row["Display Message (HMI)"].ToString().Trim() : sName;

				var parsedNamurGroup = new ParsedNamurGroup(sIndex, sName, sDisplayMessageHmi);
				namurGroups.Add(parsedNamurGroup);
			}
			
			return namurGroups;
		}
	}
}
