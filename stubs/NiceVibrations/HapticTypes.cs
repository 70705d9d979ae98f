// Stand-in for NiceVibrations (MoreMountains.NiceVibrations): the haptic kinds.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }
}
