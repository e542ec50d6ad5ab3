// Namespaces that a using directive names and that no type written so far belongs to. Each goes
// from this list when a type of it is written.
namespace Belsavel.S8Debug { }
namespace S8Proto.ProtobufApp { }
namespace Cocos2dConstants { }
namespace Belsavel.Shop { }
namespace Belsavel.Core.Utils { }
namespace Belsavel.Game.VirtualItems { }
namespace Belsavel.Game.Utility { }
namespace Belsavel.Core.SafeStorage { }
namespace Belsavel.Core.Utility { }
namespace Belsavel.Game.TimedOrderset { }
namespace Belsavel.Core.Graphics { }
namespace Belsavel.CellBoard.Pathfinding { }
namespace Pathfinding { }
namespace Belsavel.Unity { }
namespace Belsavel.Core.StringTable { }
namespace Belsavel.Core.UI.Views { }
namespace Belsavel.Game.Items { }
namespace Belsavel.Animators { }
namespace Belsavel.Safety { }
namespace Belsavel.UI.Animation { }
namespace Belsavel.CellBoard.Boards { }
namespace Belsavel.Investigation { }
namespace Belsavel.Investigation.InvestigationPopups { }
namespace Belsavel.Utils { }
namespace Belsavel.Drops { }
namespace Belsavel.Assets { }
