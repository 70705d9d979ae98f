/*
 * Record states numbered from Pending 0 through Starting and Recording to Completing 3.
 */
namespace TalbeVik.DTO
{
    internal enum RecordState
    {
        Pending = 0,
        Starting = 1,
        Recording = 2,
        Completing = 3,
    }
}
