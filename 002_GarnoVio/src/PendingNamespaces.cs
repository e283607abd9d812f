// Namespaces whose folders are not in the build yet (they come in with later issues);
// each line goes when its folder is brought in.
namespace GarnoVio.PerSimplitPos.Model { }
namespace GarnoVio.Project.Controllers { }
namespace TfhkaNet.IF { }
