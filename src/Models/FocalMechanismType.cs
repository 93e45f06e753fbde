namespace Zenrozo.Microseismic.BaseLib.Models
{
    /// <summary>
    /// 震源机制类型
    /// </summary>
    public enum FocalMechanismType { strikeSlip, dipSlip, tensile, unknown, }
}
