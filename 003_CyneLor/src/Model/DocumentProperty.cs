/*
 * Plain data holders for PDF output. DocumentProperty carries the metadata strings that PDFFactory
 * copies into each new document. SecurityItem carries the password and permission choices that
 * PDFFactory's security step reads. SaveParameter holds static switches shared by all callers.
 */
using CyneLor.Common.Core;
using System;
using System.Linq.Expressions;

namespace CyneLor.Model
{
	public class DocumentProperty
	{
		public string Title;
		public string Author;
		public string Subtitle;
		public string Keywords;
		public string Producer;
		public string Creator;
		public string CreationDate;
		public string ModificationDate;
		public string Application;

		public DocumentProperty()
		{
			this.Title = string.Empty;
			this.Author = string.Empty;
			this.Subtitle = string.Empty;
			this.Keywords = string.Empty;
			this.Producer = string.Empty;
			this.Creator = string.Empty;
			// Both dates are plain text in the current culture's default DateTime format, read
			// from the clock when the object is built.
			this.CreationDate = DateTime.Now.ToString();
			this.ModificationDate = DateTime.Now.ToString();
			// Falls back to an empty string when the resource set or the chosen key is missing.
			this.Application = !Li.la ? Cmn.Resource?["property_application_FREE"]?.ToString() ?? string.Empty : Cmn.Resource?["property_application_PRO"]?.ToString() ?? string.Empty;
		}
	}

	public class SecurityItem
	{
		public bool checkEnabled;
		public string userPassword;
		public string ownerPassword;
		public bool group2Enabled;
		public bool print;
		public bool modify;
		public bool comment;
		public bool form;
		public bool assembly;
		public bool copy;
		public bool accessibility;
	}

	public class SaveParameter
	{
		/// <summary>
		/// Static, so each value is shared by every caller and stays set between operations until
		/// changed.
		/// </summary>
		public static bool openPdf = false;
		public static bool rasterize = false;
		public static bool splitSave = false;
	}
}
