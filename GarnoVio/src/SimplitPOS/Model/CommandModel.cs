using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// A restaurant command definition (kitchen/bar ticket): stored as encrypted JSON in TaspCommand.[key]
    /// and read back by CommandDAL and Restaurant_BLL.
    /// </summary>
    public class CommandModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string idCommand { get; set; }
        public string format { get; set; }
        public int idFormat { get; set; }
        public string[] typeDocs { get; set; }
        public string status { get; set; }
        public string varFilter { get; set; }
        public int commandType { get; set; }
        public string storageId { get; set; }
        public string summary { get; set; }
        /// <summary>Printed detail of an active command (its summary), read with the command's history.</summary>
        public CommandModel command { get; set; }
    }

    /// <summary>A command with the categories and items it takes.</summary>
    public class GetCommandModel
    {
        public CommandModel command { get; set; }
        public List<CommandDetItemCat> category { get; set; } = new List<CommandDetItemCat>();
        public List<CommandDetItem> item { get; set; } = new List<CommandDetItem>();
    }

    /// <summary>An item of a command (type 1 item, 2 category).</summary>
    public class CommandDetItem
    {
        public string id { get; set; }
        public int type { get; set; }
    }

    /// <summary>A category of a command.</summary>
    public class CommandDetItemCat : CommandDetItem
    {
    }

    /// <summary>Request to print a command again at a station.</summary>
    public class CommandRePrintModel
    {
        public int commandId { get; set; }
        public string commandIdStation { get; set; }
        public string commandNameStation { get; set; }
        public string format { get; set; }
        public string stationId { get; set; }
        public int? tranPrintId { get; set; }
    }

    /// <summary>Kinds of command prints.</summary>
    public enum ECommandType
    {
        All = -1,
        Kitchen = 0,
        OrderPrinter = 1
    }
}
