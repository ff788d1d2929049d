/*
 * Declares quake lookup: item count, next price for a count, config by id, all ids, and per-id
 * level refresh.
 */
using System.Collections.ObjectModel;

namespace MainScene
{
    public interface IQuakeModel
    {
        int QuakeNum { get; }//商品的个数
        long getNextPrice(int num);
        QuakeConfig.Quake findQuakeById(string id);//通过id查找震卦配置条
        ReadOnlyCollection<string> AllQuake { get; }//震卦集合
        void Refresh(string id, int level);//刷新震卦
    }
}
