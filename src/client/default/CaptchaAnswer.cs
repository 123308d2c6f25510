/*
 * Holds an answer that ValidateAsync serializes to JSON and posts for checking.
 */
using System;

namespace SELBEVAN.Captcha.Client.Default
{
    public class CaptchaAnswer
    {
        public Guid Id { get; set; }
        public int[] Ids { get; set; }
        public string SecretName { get; set; }
        public int SecretValue { get; set; }
    }
}
