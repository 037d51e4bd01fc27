/*
 * Serves read-only lookups and listings from the running application's configuration file. GetData
 * resolves a slash-separated key either through appSettings or by matching it to a section
 * declared under configSections, which CustomSection finds by scanning the file. It then walks the
 * section object and converts the value to the requested type when a TypeConverter allows.
 * ListData walks the undeclared XML with OutputChild, adds declared sections and appSettings
 * through ListAll, and finally drops keys outside the requested prefix. Writing throws, and Flush
 * and Refresh do nothing.
 */
using System;
using Agilent.TMFramework.ComponentModel.Services.Utility;
using System.Xml;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.IO;

namespace Agilent.TMFramework.ComponentModel.Services.Data
{
	public class ConfigurationDataAppConfigFileAdapter: ConfigurationDataAdapter
	{
		public ConfigurationDataAppConfigFileAdapter(){}

		public override object GetData(string key, Type type)
		{
			// A key without a slash cannot name both a section and a value inside it, so it
			// resolves to null at once.
			if (key.IndexOf('/')==-1) {return null;}
			object result = null;

			//get data from appSettings
			const string appSettingKey = "appSettings/";
			if (key.StartsWith(appSettingKey))
			{
				// For example appSettings/Port becomes Port; AppSettingsReader raises
				// InvalidOperationException when that key is missing or cannot be converted, and
				// that case is reported as null.
				key = key.Remove(0,appSettingKey.Length);
				try
				{
					AppSettingsReader appSettingReader = new AppSettingsReader();
					result = appSettingReader.GetValue(key,type);
				}
				catch(InvalidOperationException)
				{
					result = null;
				}
				return result;
			}

			// When there is no custom config file, returns null.
			if (File.Exists(AppConfigFile) == false)
			{
				return null;
			}

			// get the custom section name list
			// get data from other sections.
			ArrayList customSectionList = CustomSection(AppConfigFile);
			string sectionKey = String.Empty;
			// The first declared name that prefixes the key wins, so the order produced by
			// CustomSection decides overlapping names.
			foreach (string customSectionName in customSectionList)
			{
				// Since it is based on Agilent policy, it does not deal with the case of equal of two custom section name pattern.
				if (key.StartsWith(customSectionName))
				{
					sectionKey = customSectionName;
					break;
				}
			}

			// invalid key case
			if (sectionKey.Length == 0){return null;}

			// get the section object
			object section = ConfigurationSettings.GetConfig(sectionKey);
			if (section == null) {return null;}

			// eliminate sectionkey from keyname.
			string valueKey = key.Remove(0,(sectionKey.Length + 1));
			
			// get the value from section object
			if (section is NameValueCollection)
			{
				// The inner key has the section name and its slash removed, so g1/sec/color under
				// section g1/sec is looked up as color.
				result = ((NameValueCollection)section).Get(valueKey);
			}
			else if (section is IDictionary)
			{
				// Dictionary sections may nest, and GetDictionaryValue follows each further slash
				// segment.
				result = GetDictionaryValue((IDictionary)section, valueKey);
			}


			// check the returning type.
			// if type is same, then return,
			// otherwise convert the result value and return the converted value.
			if (result != null && result.GetType() != type)
			{
				// When no converter accepts the stored type, the value is returned unconverted, so
				// callers can still receive a string.
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (converter != null && converter.CanConvertFrom(result.GetType()))
				{
					result = converter.ConvertFrom(result);
				}
			}
			return result;
		}
		public override object ListData(string sectionName)
		{
			NameValueCollection result = new NameValueCollection();
			string sectionGroupName = string.Empty;

			// Without a configuration file the result is an empty collection, not null.
			if (File.Exists(AppConfigFile) == false)
			{
				return result;
			}
			ArrayList customSectionNames = CustomSection(AppConfigFile);
			XmlDocument document = new XmlDocument();
			document.Load(AppConfigFile);
			
			// top level is configuration tag. third child is first tag
			XmlNode firstChild = document.DocumentElement.SelectSingleNode("//configuration").FirstChild;

			// add non-custom config section data to namevalue collection
			OutputChild(firstChild,ref result,ref customSectionNames,ref sectionGroupName);

			// Declared sections and appSettings are read through the configuration system, because
			// OutputChild skips them in the XML.
			ListAll(result,customSectionNames);

			// Filtering runs last, over keys from both sources.
			ListFilter(result,sectionName);
			
			return result;
		}

		public override void SetData(string key, object valueOfKey)
		{
			throw new InvalidOperationException("This adapter does not support writing to application configuration file.");
		}
		/// <summary>
		/// Nothing is buffered here, so there is nothing to save or reload.
		/// </summary>
		public override void Flush() {}
		public override void Refresh() {}

		// properties
		[Browsable(false)]
		public override bool IsReadOnly {get {return true;}}

		[Browsable(false)]
		public string AppConfigFile
		{
			// Path of the configuration file the current AppDomain was set up with; every XML read
			// uses this file.
			get {return AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;}
		}

		private object GetDictionaryValue(IDictionary dictionary,string valueKey)
		{
			// Resolves one segment per call: a/b/c looks up a, then b in that child, then c; a
			// missing or non-dictionary step yields null.
			if (valueKey.IndexOf('/') > 0)
			{
				string currentKey = valueKey.Substring(0,valueKey.IndexOf('/'));
				valueKey = valueKey.Remove(0,(currentKey.Length + 1));
				IDictionary childDictionary = dictionary[currentKey] as IDictionary;
				if (childDictionary == null) {return null;}
				return GetDictionaryValue(childDictionary,valueKey);
			}
			else
			{
				return dictionary[valueKey];
			}
		}
		/// <summary>
		/// Records each section as a full path: one inside group g1 and subgroup g2 becomes
		/// g1/g2/name, while one at depth 2, directly under configSections, keeps its bare name.
		/// </summary>
		private ArrayList CustomSection(string appFileName)
		{
			ArrayList CustomSectionNames = new ArrayList();
			string sectionGroupName = string.Empty;

			XmlTextReader tr = new XmlTextReader(appFileName);
			tr.WhitespaceHandling = WhitespaceHandling.None;
			while(tr.Read())
			{
				switch(tr.Name)
				{
					case "section" :
						if (tr.Depth.Equals(2))
						{
							CustomSectionNames.Add(tr.GetAttribute("name"));

						}
						else
						{
							CustomSectionNames.Add(sectionGroupName + tr.GetAttribute("name"));
						}
						break;
					case "sectionGroup":
						string groupName = tr.GetAttribute("name");
						if  (groupName != null  &&  groupName.Length > 0)
						{
							sectionGroupName = sectionGroupName + groupName + "/";
						}
						else
						{
							// An end tag carries no name attribute, so it pops the last group:
							// g1/g2/ trims to g1/g2, the last slash is at index 2, and the
							// substring keeps g1/.
							sectionGroupName = sectionGroupName.Substring(0,sectionGroupName.TrimEnd('/').LastIndexOf('/') + 1);
						}
						break;
				}
			}
			return CustomSectionNames;
		}
		/// <summary>
		/// Walks depth-first by recursing into the first child and then into the next sibling;
		/// sectionGroupName, shared by ref, holds the current element path, grows on descent and
		/// shrinks after the last sibling.
		/// </summary>
		private void OutputChild(
			XmlNode nodeChild, ref NameValueCollection dataList,
			ref ArrayList CustomSectionNames, ref string sectionGroupName)
		{
			// not output for comments and custom made sections and
			// "appSettings" and comment tag
			// elements which have no child or have inner value( texts ) can output
			if (!ExcludeNameCheck(ref nodeChild, ref CustomSectionNames))
			{
				// add to dataList elements without child elements
				if (nodeChild.HasChildNodes==false)
				{
					dataList.Add(sectionGroupName + nodeChild.Name, nodeChild.Value);
				}
					// process child node( call this method recursive way )
				else  
				{
					sectionGroupName = sectionGroupName + nodeChild.Name + "/";
					OutputChild(nodeChild.FirstChild, ref dataList,ref CustomSectionNames,ref sectionGroupName);
				}
			}
			
			// Attributes are recorded even for excluded elements, provided a path exists.
			AddAttribute(ref nodeChild, ref dataList,ref sectionGroupName);
			int lastIndexOfSlash;
			if (nodeChild.NextSibling == null)
			{
				if (sectionGroupName.Equals(string.Empty))
				{
					return;
				}
				if (sectionGroupName[sectionGroupName.Length-1].Equals('/'))
				{
					sectionGroupName = sectionGroupName.Remove(sectionGroupName.Length-1,1);
				}
				lastIndexOfSlash = sectionGroupName.LastIndexOf('/');
				if (lastIndexOfSlash >= 1)
				{
					// Pop example: a/b/ loses its trailing slash to a/b, the last slash is at
					// index 1, and everything after it is cut, leaving a/.
					sectionGroupName = sectionGroupName.Remove(lastIndexOfSlash +1,(sectionGroupName.Length - lastIndexOfSlash-1));
				}
				else
				{
					sectionGroupName =string.Empty;
				}
				return;
			}
			OutputChild(nodeChild.NextSibling, ref dataList,ref CustomSectionNames,ref sectionGroupName);
		}
		/// <summary>
		/// Builds keys from the path plus the reader's name attribute; after MoveToFirstAttribute,
		/// each add follows a further move, so attributes are taken from the second on and the loop
		/// ends at one called name.
		/// </summary>
		private void AddAttribute( ref XmlTextReader tr,
			ref NameValueCollection dataList,ref string sectionGroupName)
		{
			string attriTarget = string.Concat(sectionGroupName , tr.GetAttribute("name"));

			if (tr.HasAttributes)
			{
				tr.MoveToFirstAttribute();
				while(tr.MoveToNextAttribute() && !tr.Name.Equals("name"))
				{
					dataList.Add(attriTarget+"/@"+tr.Name,tr.Value);
				}
			}		
		}
		private void AddAttribute( ref XmlNode node,
			ref NameValueCollection dataList,ref string sectionGroupName)
		{
			if (node.Attributes == null)
			{
				return;
			}
			// Top-level elements, with an empty path, contribute no attributes; deeper ones add
			// keys such as a/b/@attr.
			if (sectionGroupName.Equals(string.Empty))
			{
				return;
			}
			XmlAttributeCollection attriCol = node.Attributes;
			string attriTarget = string.Concat(sectionGroupName , node.Name);

			for (int i=0; i<attriCol.Count; i++)
			{
				dataList.Add(attriTarget+"/@"+ attriCol[i].Name,attriCol[i].Value);
			}
		}
		private bool ExcludeNameCheck(
			ref XmlNode node, ref ArrayList CustomSectionNames)
		{
			string nodeName = node.Name;
			//For Whitespace Similarity Bug: eliminate WS and CR option of XmlNodeType
			if (node.NodeType.Equals(XmlNodeType.EndElement)||node.NodeType.Equals(XmlNodeType.Comment))
				return true;
			//If there is a subnode of CustomSection node in Configuration, return true
			foreach(string name in CustomSectionNames)
			{
				// A node whose name begins any declared section path, such as group g1 for
				// g1/g2/sec, is skipped so that section content comes only from ListAll.
				if ( name.StartsWith( nodeName) )
				{
					return true;
				}
			}

			string[] excludedNames = new string[]{"appSettings","configSections"};

			foreach (string excludedName in excludedNames )
			{
				if (nodeName.Equals(excludedName))
					return true;
			}

			return false;
		}

		private void ListAll( NameValueCollection result,
			ArrayList customSectionNames )
		{
			object section;
			NameValueCollection nameValueCollection;
			// appSettings is appended only for this loop and removed afterwards, restoring the
			// caller's list.
			customSectionNames.Add("appSettings");

			for (int i=0; i < customSectionNames.Count; i++)
			{
				section = ConfigurationSettings.GetConfig( (string)customSectionNames[i]);
				if (section is NameValueCollection)
				{
					nameValueCollection = (NameValueCollection)section;

					for (int j=0; j < nameValueCollection.Count ; j++)
					{
						// Keys take the form section/key, matching what GetData accepts.
						string name = customSectionNames[i]+"/" + nameValueCollection.GetKey(j);
						result.Add(name, nameValueCollection.Get(j) );
					}
				}
				if (section is IDictionary)
				{
					ListDictionary(result,(IDictionary)section, (string)customSectionNames[i]);
				}
			}
			customSectionNames.Remove("appSettings");
		}

		private void ListDictionary(NameValueCollection result,IDictionary dictionary,string dictionaryKey)
		{
			foreach (DictionaryEntry entry in dictionary)
			{
				string key = dictionaryKey + '/' + entry.Key;
				// Nested dictionaries extend the key with their own key; entries that are neither
				// dictionaries nor strings are dropped.
				if (entry.Value is IDictionary)
				{
					ListDictionary(result, (IDictionary)entry.Value,key);
				}
				else if (entry.Value is string)
				{
					result.Add(key, (string)entry.Value);
				}
			}
		}

		private void ListFilter(NameValueCollection result ,string filter)
		{
			if (filter==null || filter== string.Empty) {return;}

			// Keys are gathered first and removed in a second pass, since changing the collection
			// while enumerating it would invalidate the enumerator.
			ArrayList keyToRemove = new ArrayList();
			foreach (string key in result)
			{
				if (key.StartsWith(filter) == false)
				{
					keyToRemove.Add(key);
				}
			}
			foreach(string key in keyToRemove)
			{
				result.Remove(key);
			}
		}
	}
}
