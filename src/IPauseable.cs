namespace Welnolor.Stars
{
    /// <summary>
    /// 指定可暂停的物体。
    /// </summary>
    public interface IPauseable
    {
        /// <summary>
        /// 暂停时的操作。
        /// </summary>
        void OnPause();

        /// <summary>
        /// 继续时的操作。
        /// </summary>
        void OnContinue();
    }

}
