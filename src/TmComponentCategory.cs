using System;
using System.ComponentModel;
using System.Reflection;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Component Category Attribute for categorizing a component label can be used.  
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class TmComponentCategoryAttribute : Attribute
	{
		string m_category;

		/// <summary>
		/// Constructor for Alias Attribute.
		/// </summary>
		public TmComponentCategoryAttribute()
		{
			m_category = string.Empty;
		}
		/// <summary>
		/// Constructor for Alias Attribute.
		/// </summary>
		/// <param name="category">Category name to be used.</param>
		public TmComponentCategoryAttribute(string category)
		{
			m_category = category;
		}
		/// <summary>
		/// Gets and sets the Attribute name.
		/// </summary>
		public string Category
		{
			get{return m_category;}
			set{m_category = value;}
		}
		/// <summary>
		/// Determines if our attribute is default, if it's empty, then it's default.
		/// </summary>
		/// <returns></returns>
		public override bool IsDefaultAttribute()
		{
			if (m_category == string.Empty)
				return true;
			else
				return false;
		}
	}
	#region TmComponentCategories
	/// <summary>
	/// Summary description for TmComponentCategories.  In order to create a custom
	/// Component Category, all you need to do is create a class, that inherits from
	/// ITmComponent and tag it with the appropriate alias label.
	/// </summary>
	public class TmComponentCategories 
	{
		/// <summary>
		/// MeasurementModule Category
		/// </summary>
		public const string MeasurementModule = "MeasurementModule";
		/// <summary>
		/// MeasurementInterface Category
		/// </summary>
		public const string MeasurementInterface = "MeasurementInterface";
		/// <summary>
		/// CompositeMeasurement Category
		/// </summary>
		public const string CompositeMeasurement = "CompositeMeasurement";
		/// <summary>
		/// Sequence Category
		/// </summary>
		public const string Sequence = "Sequence";
		/// <summary>
		/// Test Category
		/// </summary>
		public const string Test = "Test";
		/// <summary>
		/// AssetDescriptor Category
		/// </summary>
		public const string AssetDescriptor = "AssetDescriptor";
		/// <summary>
		/// CalibrationData Category
		/// </summary>
		public const string CalibrationData = "CalibrationData";
		/// <summary>
		/// DrivingData Category
		/// </summary>
		public const string DrivingData = "DrivingData";
		/// <summary>
		/// LimitChecker Category
		/// </summary>
		public const string LimitChecker = "LimitChecker";
        /// <summary>
        /// Connection Category
        /// </summary>
        public const string ConnectionInterface = "ConnectionInterface";
        /// <summary>
        /// Connection Module Category
        /// </summary>
        public const string ConnectionModule = "ConnectionModule";

		private TmComponentCategories(){}

		/// <summary>
		/// Returns all categories
		/// </summary>
		public static string[] AllCategories
		{
			get
			{
				Type t = typeof(TmComponentCategories);

				// Read TmComponentCategories class' constants
				FieldInfo[] fldInfos = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public);
				string[] cats = new string[fldInfos.Length];
				for (int i = 0; i < fldInfos.Length; i++)
					cats[i] = (string)fldInfos[i].GetValue(null);

				Array.Sort(cats);

				return cats;
			}
		}
	}	
	#endregion
}
