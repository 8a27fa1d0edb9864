// Stand-in for HZH_Controls: Briteza.Pdm.Assistant's FormObjectTreeUIMgrCfg.cs imports HZH_Controls and FormObjectTreeUIMgrCfg_Old.cs imports HZH_Controls.Controls and HZH_Controls.Forms, but neither uses a type from them, so this only declares the three namespaces.
namespace HZH_Controls { internal static class _Namespace { } }
namespace HZH_Controls.Controls { internal static class _Namespace { } }
namespace HZH_Controls.Forms { internal static class _Namespace { } }
