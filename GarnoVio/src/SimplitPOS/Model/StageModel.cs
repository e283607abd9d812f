/*
 * Nests PostStage inside StageModel; it carries a stage's id, name, boffice value and user id, all
 * as strings.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class StageModel
    {
        /// <summary>
        /// Listado de Etapas (Cocina)
        /// </summary>
        public class PostStage
        {
            public string stageId { get; set; }
            public string name { get; set; }
            public string boffice { get; set; }
            public string userId { get; set; }
        }
    }
}
