/// <summary>
/// What CombatManager drives on the battle screen: one call per combat action, in the order the
/// combat engine sends them. Each call ends by asking CombatManager for the next action once its
/// animation has finished.
/// </summary>
public interface IMap
{
    void CombatStart(CombatActionCombatStartVO action);

    void NewRoundStart(CombatActionNewRoundVO action, string helpKey);

    void DefenderRoundStart(CombatActionNewRoundVO action, string helpKey);

    void JoinRole(CombatActionRoleJoinVO action);

    void NextExecutor(CombatActionNextExecutorVO action, bool guest);

    void OpenCombatScene(CombatActionAttackSceneVO action);

    void CloseCombatScene(CombatActionAttackSceneVO action);

    void ShowAttackPrediction(CombatActionAttackResultVO action);

    void SyncRole(CombatActionSyncVO action);

    void SyncCD(CombatActionCDVO action);

    void SyncExp(CombatActionSyncExpVo action);

    void DoDefense(CombatActionDefenseVO action);

    void Move(CombatActionMoveVO action);

    void ReviveRole(CombatActionRoleReviveVO action);

    void Attack(CombatActionSkillVO action, CombatActionCDVO cd, CombatActionSkillVO secondSkill);

    void Surrender();

    void BeforeRevive();

    void ShowReviveUIEffect();

    void HideSwapBtn();

    void SetTeamType(int teamType);
}
