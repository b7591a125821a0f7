namespace ARTemplate {
	/// <summary>
	/// Summary description for IReportGeneral.
	/// </summary>
	internal interface IReportGeneral
	{
		string DataTableName
		{
			get;
			set;
		}
		string Legend
		{
			get;
			set;
		}

	}
}
