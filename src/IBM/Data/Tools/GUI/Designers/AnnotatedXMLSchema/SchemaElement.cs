/*
 * Event arguments for one search request. The sender fixes the regex and whether this is the first
 * search of a run. The handler reports back through Successful and RestartedFromDocumentTop.
 */
using System;
using System.Text.RegularExpressions;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema;

public class SchemaElement : EventArgs
{
	private bool successful;

	private bool restartedFromDocumentTop;

	private bool firstSearch;

	private Regex searchRegularExpression;

	public bool Successful
	{
		get
		{
			return successful;
		}
		set
		{
			successful = value;
		}
	}

	public bool RestartedFromDocumentTop
	{
		get
		{
			return restartedFromDocumentTop;
		}
		set
		{
			restartedFromDocumentTop = value;
		}
	}

	public bool FirstSearch
	{
		get
		{
			return firstSearch;
		}
	}

	public Regex SearchRegularExpression
	{
		get
		{
			return searchRegularExpression;
		}
	}

	/// <summary>
	/// Successful and RestartedFromDocumentTop start false, so a handler that finds nothing can
	/// leave them alone.
	/// </summary>
	public SchemaElement(Regex searchRegularExpression, bool firstSearch)
	{
		this.searchRegularExpression = searchRegularExpression;
		this.firstSearch = firstSearch;
	}
}
