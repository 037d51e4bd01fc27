/*
 * Looks up localized strings and objects by key from the assembly's ".Res" resources, with the
 * constants naming those keys.
 */
using System.Resources;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Access to the localized string resources of this assembly.
	/// </summary>
	internal sealed class SR
	{
		internal const string ResumeStateException = "ResumeStateException";
		internal const string TransitionStateException = "TransitionStateException";
		internal const string InvalidStateTransitionException = "InvalidStateTransitionException";
		internal const string TransitionStateInvalid = "TransitionStateInvalid";
		internal const string ObjectExposeException = "ObjectExposeException";
		internal const string ArgumentUnexpectedlyNull = "ArgumentUnexpectedlyNull";
		internal const string CriticalStateMachineError = "CriticalStateMachineError";
		internal const string ConfigKeyNotFound = "ConfigKeyNotFound";
		internal const string ConfigAdapterNotSet = "ConfigAdapterNotSet";

		private static ResourceManager m_rm;

		/// <summary>
		/// The private constructor stops instances; all access goes through the static members.
		/// </summary>
		private SR()
		{
		}

		public static ResourceManager ResourceManager
		{
			get
			{
				// The manager is created on first access and reused after that.
				if (m_rm == null)
				{
					// The base name is the namespace plus ".Res", here
					// "Agilent.TMFramework.ComponentModel.Res", looked up in the assembly that
					// contains SR.
					m_rm = new ResourceManager(typeof(SR).Namespace + ".Res", typeof(SR).Module.Assembly);
				}
				return m_rm;
			}
		}

		public static string GetString(string name)
		{
			// A null culture makes the lookup use the current UI culture.
			return ResourceManager.GetString(name, null);
		}

		public static string GetString(string name, params object[] args)
		{
			string text = ResourceManager.GetString(name, null);
			// A missing key yields null instead of a formatting error.
			if (text == null)
			{
				return null;
			}

			// With no arguments the text is returned unformatted, so any braces in it stay
			// literal.
			if (args != null && args.Length > 0)
			{
				text = string.Format(null, text, args);
			}
			return text;
		}

		public static object GetObject(string name)
		{
			return ResourceManager.GetObject(name, null);
		}
	}
}
