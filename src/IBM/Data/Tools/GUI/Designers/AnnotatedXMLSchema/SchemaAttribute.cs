/*
 * Event arguments carrying one settable replacement string, which is null until assigned.
 */
using System;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

public class SchemaAttribute : EventArgs
{
	private string replaceText;

	public string ReplaceText
	{
		get
		{
			return replaceText;
		}
		set
		{
			replaceText = value;
		}
	}
}
