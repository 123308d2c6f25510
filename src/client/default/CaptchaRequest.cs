using System;

namespace SELBEVAN.Captcha.Client.Default
{
    /// <summary>
    /// Запрос на создание капчи
    /// </summary>
    internal class CaptchaRequest
    {
        /// <summary>
        /// Время жизни в кэше
        /// </summary>
        public TimeSpan CacheDuration { get; set; }
        /// <summary>
        /// Максимальное количество иконок
        /// </summary>
        public int IconsMaxCount { get; set; }
        /// <summary>
        /// Минимальное количество иконок
        /// </summary>
        public int IconsMinCount { get; set; }
        /// <summary>
        /// На английском
        /// </summary>
        public bool IsEnglish { get; set; }
    }
}
