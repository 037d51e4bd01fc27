/*
 * Tests the file system crawler's visiting order and early stop, the component category list and
 * the attributes that filter and convert string arrays, and the CodeDom serializer chosen for the
 * app-config adapter. The crawler test builds a temporary folder tree and deletes it in a finally
 * block even when a crawl throws.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using Agilent.TMDeveloper.ComponentModel;
using Agilent.TMFramework.ComponentModel.Services.Data;
using Agilent.TMFramework.ComponentModel.Services.Utility;
using Xunit;

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class UtilityTests
	{
		/// <summary>
		/// The tree is root/a holding old.dll, new.dll and notes.txt, plus root/a/sub holding
		/// deep.dll.
		/// </summary>
		[Fact]
		public void J12_CrawlerVisitsEachFolderNewestFirstThenItsSubfolders()
		{
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string sub = Directory.CreateDirectory(Path.Combine(root, "a", "sub")).FullName;
			string a = Path.GetDirectoryName(sub);
			File.WriteAllText(Path.Combine(a, "old.dll"), "");
			// Dating old.dll a day back makes the newest-first order within folder a certain.
			File.SetLastWriteTime(Path.Combine(a, "old.dll"), DateTime.Now.AddDays(-1));
			File.WriteAllText(Path.Combine(a, "new.dll"), "");
			File.WriteAllText(Path.Combine(a, "notes.txt"), "");
			File.WriteAllText(Path.Combine(sub, "deep.dll"), "");
			List<string> seen = new List<string>();
			try
			{
				// The missing folder is listed first and must be skipped without error; notes.txt
				// is left out by the extension filter.
				new FileSystemCrawler().Crawl(new[] { Path.Combine(root, "missing"), root }, new[] { ".dll" }, f => { seen.Add(f.Name); return true; });
				// The callback returns false, so the crawl must stop after the first file, giving
				// only stop:new.dll.
				new FileSystemCrawler().Crawl(new[] { root }, new[] { ".dll" }, f => { seen.Add("stop:" + f.Name); return false; });
			}
			finally
			{
				Directory.Delete(root, true);
			}

			Assert.Equal(new[] { "new.dll", "old.dll", "deep.dll", "stop:new.dll" }, seen.ToArray());
		}

		/// <summary>
		/// KeywordsAttribute drops the empty string, and its converter joins the rest with a comma
		/// and space and splits that text back into the same array.
		/// </summary>
		[Fact]
		public void J13_MetadataSortsCategoriesDropsEmptyStringsAndConvertsArrays()
		{
			string[] categories = TmComponentCategories.AllCategories;
			KeywordsAttribute keywords = new KeywordsAttribute("power", "", "sweep");
			TypeConverter converter = TypeDescriptor.GetProperties(keywords)["Keywords"].Converter;

			string text = converter.ConvertToInvariantString(keywords.Keywords);

			Assert.Equal(11, categories.Length);
			Assert.Equal("AssetDescriptor", categories.First());
			Assert.Equal("Test", categories.Last());
			Assert.Equal(new[] { "power", "sweep" }, keywords.Keywords);
			Assert.Equal("power, sweep", text);
			Assert.Equal(new[] { "power", "sweep" }, (string[])converter.ConvertFromInvariantString(text));
			Assert.Equal(new[] { "http://docs/a" }, new DocumentLocationAttribute("http://docs/a", "", "").DocumentLocation);
			Assert.Equal(string.Empty, ReportTemplateAttribute.Default.Template);
		}

		[Fact]
		public void J14_AdapterSerializerLeavesOutTheFieldAssignment()
		{
			DesignerSerializationManager manager = new DesignerSerializationManager();
			// The provider type is not public, so it is looked up by name and created through its
			// non-public constructor.
			Type providerType = typeof(DesignerSerializationManager).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider");
			ConfigurationDataAppConfigFileAdapter adapter = new ConfigurationDataAppConfigFileAdapter();
			new ConfigurationDataManager().Adapters.Add(adapter, "AppConfigAdapter");

			CodeStatementCollection statements;
			using (manager.CreateSession())
			{
				((IDesignerSerializationManager)manager).AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(providerType, true));
				// The serialization manager must pick AdapterSerializer for the adapter's type.
				CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(adapter.GetType(), typeof(CodeDomSerializer));
				Assert.IsType<AdapterSerializer>(serializer);
				statements = (CodeStatementCollection)serializer.Serialize(manager, adapter);
			}

			Assert.NotEmpty(statements);
			// Statements are produced, but none assigns to a field reference.
			Assert.DoesNotContain(statements.Cast<CodeStatement>(), s => s is CodeAssignStatement && ((CodeAssignStatement)s).Left is CodeFieldReferenceExpression);
		}
	}
}
