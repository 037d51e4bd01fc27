/*
 * Tests for ConfigurationDataManager and its adapters: which adapter takes a write, which answers
 * a read, how app config keys are read, and how the adapter collection orders, names and removes
 * adapters. A read without an adapter name returns the first answer in collection order, while a
 * read or write naming an adapter goes to that one only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Linq;
using Agilent.TMFramework.ComponentModel.Exceptions;
using Agilent.TMFramework.ComponentModel.Services.Data;
using Agilent.TMFramework.ComponentModel.Services.Utility;
using Xunit;

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void J9_SetDataStoresInMemoryAndTheFirstAdapterThatAnswersWins()
		{
			BaseServiceManager services = new BaseServiceManager();
			ConfigurationDataManager config = services.ConfigurationDataManager;
			Part part = new Part(new TmContainer(services));

			// This write goes to the in-memory Default adapter, which comes first. The unnamed
			// read below therefore sees 10, while the read naming AppConfigAdapter still sees
			// 2000.
			config.SetData(this, "appSettings/Timeout", "10");
			// The static helper reaches this same manager through the part's container, which was
			// built on these services.
			ConfigurationData.SetData(part, "Bench.Gain", 3.5);
			config.Flush();
			// Flush followed by Refresh must not lose the values set in memory.
			config.Refresh();

			Assert.Equal("Default", config.Adapters.DefaultSaveAdapter);
			Assert.Equal("10", config.GetData(this, "appSettings/Timeout", typeof(string)));
			Assert.Equal("2000", config.GetData(this, "appSettings/Timeout", typeof(string), "AppConfigAdapter"));
			Assert.Equal(3.5, ConfigurationData.GetData(part, "Bench.Gain", 0.0));
			Assert.Equal(1.0, config.GetData(this, "Bench.Missing", 1.0));
			Assert.Equal(3.5, config.ListData("Bench", false)["Bench.Gain"]);
			// Passing true keys each entry with its adapter name and a slash.
			Assert.Equal(new[] { "Default/Bench.Gain" }, config.ListData("Bench", true).Keys.Cast<string>().ToArray());
		}

		[Fact]
		public void J10_AppConfigAdapterReadsSettingsAndSectionsAsTheAskedType()
		{
			ConfigurationDataAppConfigFileAdapter adapter = new ConfigurationDataAppConfigFileAdapter();

			Assert.Equal(2000, adapter.GetData("appSettings/Timeout", typeof(int)));
			Assert.Equal("N9030A", adapter.GetData("instrument/Model", typeof(string)));
			Assert.Equal(2000, adapter.GetData("instrument/Timeout", typeof(int)));
			Assert.Equal(10, adapter.GetData("bench/limits/MaxPower", typeof(int)));
			// A key with no section part finds nothing and gives null rather than throwing.
			Assert.Null(adapter.GetData("Timeout", typeof(int)));
			NameValueCollection listed = (NameValueCollection)adapter.ListData("instrument");
			Assert.Equal(new[] { "instrument/Model", "instrument/Timeout" }, listed.AllKeys.OrderBy(k => k).ToArray());
		}

		[Fact]
		public void J11_AdapterCollectionKeepsTheOrderAddedAndRaisesEvents()
		{
			ConfigurationDataManager.ConfigurationDataAdapterCollection adapters = new ConfigurationDataManager().Adapters;
			List<string> events = new List<string>();
			adapters.AdapterAdded += (s, e) => events.Add("+" + e.Adapter.AdapterName);
			adapters.AdapterRemoved += (s, e) => events.Add("-" + e.Adapter.AdapterName);
			ConfigurationDataAppConfigFileAdapter zeta = new ConfigurationDataAppConfigFileAdapter();
			ConfigurationDataAppConfigFileAdapter alpha = new ConfigurationDataAppConfigFileAdapter();
			ConfigurationDataAppConfigFileAdapter unnamed = new ConfigurationDataAppConfigFileAdapter();

			adapters.Add(zeta, "Zeta");
			adapters.Add(alpha, "Alpha");
			// A null name gets a generated one, asserted below as
			// configurationDataAppConfigFileAdapter1.
			adapters.Add(unnamed, null);
			adapters.MoveTo(unnamed, 1);
			// The collection picks up a rename after adding: the name indexer finds Beta, and the
			// removal event reports the new name.
			alpha.AdapterName = "Beta";

			// Default exists from construction and stays first. MoveTo put the unnamed adapter at
			// index 1, pushing Zeta and Beta down.
			Assert.Equal(new[] { "Default", "configurationDataAppConfigFileAdapter1", "Zeta", "Beta" },
				adapters.Cast<ServiceAdapter>().Select(a => a.AdapterName).ToArray());
			Assert.Same(alpha, adapters["Beta"]);
			Assert.Same(zeta, adapters[2]);
			Assert.Equal(3, adapters.IndexOf(alpha));
			// Each added adapter is sited, and its site offers an IDictionaryService that stores
			// values by key.
			IDictionaryService dictionary = (IDictionaryService)zeta.Site.GetService(typeof(IDictionaryService));
			dictionary.SetValue("key", 7);
			Assert.Equal(7, dictionary.GetValue("key"));

			adapters.Remove(zeta);
			Assert.Equal(3, adapters.Count);
			adapters.Clear();

			Assert.Equal(0, adapters.Count);
			// Default has no add event because it existed before the handler was attached. Clear
			// removes the rest in collection order.
			Assert.Equal(new[] { "+Zeta", "+Alpha", "+configurationDataAppConfigFileAdapter1", "-Zeta",
				"-Default", "-configurationDataAppConfigFileAdapter1", "-Beta" }, events.ToArray());
		}

		[Fact]
		public void UnknownAdapterNameThrowsWithTheResourceText()
		{
			ConfigurationDataManager config = new ConfigurationDataManager();

			ConfigurationDataAdapterNotSetException e = Assert.Throws<ConfigurationDataAdapterNotSetException>(() => config.SetDataByAdapter("Key", 1, "Registry"));
			Assert.Throws<ConfigurationDataAdapterNotSetException>(() => config.GetData(this, "Key", typeof(int), "Registry"));

			Assert.Equal("No configuration data adapter named Registry is set.", e.Message);
		}

		[Fact]
		public void AppConfigAdapterIsReadOnly()
		{
			ConfigurationDataManager config = new ConfigurationDataManager();
			config.Adapters.Add(new ConfigurationDataAppConfigFileAdapter(), "AppConfigAdapter");

			// The app config adapter refuses writes with InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => config.SetDataByAdapter("appSettings/Timeout", 1, "AppConfigAdapter"));
		}

		[Fact]
		public void RenamingAnAdapterToATakenNameThrows()
		{
			ConfigurationDataManager.ConfigurationDataAdapterCollection adapters = new ConfigurationDataManager().Adapters;
			ConfigurationDataAppConfigFileAdapter adapter = new ConfigurationDataAppConfigFileAdapter();
			adapters.Add(adapter, "AppConfigAdapter");

			// Assert.Throws requires the thrown type to be exactly Exception. The failed rename
			// must leave the adapter under its old name.
			Assert.Throws<Exception>(() => adapters.Add(adapter, "Default"));

			Assert.Same(adapter, adapters["AppConfigAdapter"]);
		}
	}
}
