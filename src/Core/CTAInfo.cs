namespace Belsavel.Core
{
    /// <summary>
    /// The call-to-action data, from the "CtaInfo" key.
    /// </summary>
    public class CTAInfo : GameContextModel<CTAInfoMessage, CTAInfo>
    {
    }
}
