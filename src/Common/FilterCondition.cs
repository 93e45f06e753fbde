namespace Zenrozo.Microseismic.BaseLib.Common
{
    /// <summary>
    /// 筛选条件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FilterCondition<T>
    {
        /// <summary>
        /// When IsUse is false, Cond1 and Cond2 keep their values. They default to default(T) until
        /// set.
        /// </summary>
        private bool _isUse;

        /// <summary>
        /// 筛选条件
        /// </summary>
        private T _cond1;
        /// <summary>
        /// 筛选条件
        /// </summary>
        private T _cond2;

        /// <summary>
        /// 是否有筛选条件
        /// </summary>
        public bool IsUse { get => _isUse; set => _isUse = value; }

        /// <summary>
        /// 筛选条件1
        /// </summary>
        public T Cond1 { get => _cond1; set => _cond1 = value; }

        /// <summary>
        /// 筛选条件2
        /// </summary>
        public T Cond2 { get => _cond2; set => _cond2 = value; }
    }
}
