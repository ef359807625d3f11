/*
 * Game_Fish.Debuger is named only by an alias (UIPlayerGroup_40000108: `using Debuger = Game_Fish.Debuger;`),
 * and seven fish files import an (otherwise unused) namespace `Debuger` (`using Debuger;` in
 * Game_40000100 x5 and Game_40000114 x2). Both exist here and nothing more; the slot game's logging
 * class Debuger lives in namespace Game_12300100, so this global namespace does not hide it.
 */
namespace Game_Fish
{
    /// <summary>
    /// 调试输出（捕鱼游戏中只通过别名引用，没有调用的成员）
    /// </summary>
    public static class Debuger
    {
    }
}

namespace Debuger
{
    // Placeholder so that the namespace `Debuger` exists for the `using Debuger;` lines; nothing uses it.
    internal static class DebugerNamespacePlaceholder
    {
    }
}
