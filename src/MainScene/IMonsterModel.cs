/*
 * Declares a stage's monster state: id, small and big checkpoint counters, current and max HP,
 * boss flags and copper reward, with calls for boss challenge, failure, reset and state copying.
 */
namespace MainScene
{
    public interface IMonsterModel
    {
        int id { get; set; }
        int MaxSmallCheckpoint { get; }
        int SmallCheckpoint { get;  set; }
        int BigCheckpoint { get; }
        double HP { get; set; }
        double MaxHP { get; }
        bool isBOSS { get; }
        bool challengeBossFailure { get; }//挑战BOSS关卡失败了吗
        double RewardCopper { get; }
        
        void ChallengeBoss();
        void ChallengeBossFailure();
        void ResetLevel();
        void SyncServerData(IMonsterModel mm);
    }
}
