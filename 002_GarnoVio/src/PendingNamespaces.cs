// Namespaces whose folders are not in the build yet (they come in with later issues);
// each line goes when its folder is brought in.
namespace GarnoVio.SimplitPOS.Util { }
namespace GarnoVio.SimplitPOS.Model { }
namespace GarnoVio.PerSimplitPos.Model { }
namespace GarnoVio.PerSimplitPos.Util { }
namespace GarnoVio.CorpusCDA.Model { }
namespace GarnoVio.Project { }
namespace GarnoVio.Project.Controllers { }
namespace BraneNix { }
namespace TfhkaNet.IF { }
