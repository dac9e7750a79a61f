/// <summary>
/// Scopes of skill targets, as SkillScope values. All is every scope that reaches a whole side, so
/// (scope &amp; TargetScope.All) &gt; 0 means the skill hits all targets.
/// </summary>
public static class TargetScope
{
	public const SkillScope All = SkillScope.EnemyAll | SkillScope.SelfAll;
}
