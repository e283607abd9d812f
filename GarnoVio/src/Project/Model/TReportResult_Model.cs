/*
 * Holds a report result as strings: column names, column types and rows of cells, plus a success
 * flag and a notice.
 */
namespace GarnoVio.Project.Model;

public class TReportResult_Model
{
    public TReportResult_Model()
    {
        // Starts as a failure with an empty notice, while the arrays stay null until assigned.
        success = false;
        notice = "";
    }

    public bool success
    {
        get;
        set;
    }

    public string notice
    {
        get;
        set;
    }

    public string[] columns
    {
        get;
        set;
    }

    public string[][] rows
    {
        get;
        set;
    }

    public string[] types
    {
        get;
        set;
    }
}
