/*
 * Holds the quiz that GetCaptchaAsync deserializes from the service's JSON response.
 */
using System;

namespace SELBEVAN.Captcha.Client.Default
{
    public class CaptchaQuiz
    {
        public Guid Id { get; set; }
        public string Question { get; set; }
        public string JSCode { get; set; }
        public string[] Images { get; set; }
    }
}
