/*
 * FFmpeg video encoding presets: H.264, H.265, ProRes, and NvEnc hardware-encoder variants.
 */
namespace TalbeVik.Recording.Internal
{
    internal enum FFmpegVideoPreset
    {
        H264Default,
        H265Default,
        AppleProRes,
        H264NvEnc,
        H265NvEnc
    }
}
