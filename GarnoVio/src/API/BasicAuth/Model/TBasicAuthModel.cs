/*
 * Maps rows of the SQLite table TLoginValidate through sqlite-net attributes: a string primary
 * key, a JSON payload column and a registration date kept as text.
 */
namespace API.BasicAuth.Model
{
    /// <summary>
    /// Clase encargada de crear la tabla de la base de datos
    /// </summary>
    [SQLite.TableAttribute("TLoginValidate")]
    public class TBasicAuthModel
    {
        public TBasicAuthModel() { }

        private string _sId;
        /// <summary>
        /// As the primary key, id must be unique, so inserting a second row with the same id fails.
        /// </summary>
        [SQLite.PrimaryKeyAttribute, SQLite.ColumnAttribute("id")]
        public string id{ get { return _sId; } set { _sId = value; } }

        private string _sJsonData;
        [SQLite.ColumnAttribute("jsonData")]
        public string jsonData { get { return _sJsonData; } set { _sJsonData = value; } }

        /// <summary>
        /// regDate is stored as text, so its format is whatever the writer puts in.
        /// </summary>
        private string _sRegDate;
        [SQLite.ColumnAttribute("regDate")]
        public string regDate { get { return _sRegDate; } set { _sRegDate = value; } }

    }
}
