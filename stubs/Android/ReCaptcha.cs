// Stands in for Google's reCAPTCHA widget (the api.js script a page loads into a web view): it renders in the page's
// element of class g-recaptcha as the check box "I'm not a robot"; a tap solves the challenge, and the widget hands
// the page's data-callback the token that the verification service issued (the backend stand-in, which checks it).
using System.Text.RegularExpressions;

namespace Android.Webkit
{
    sealed class ReCaptchaWidget
    {
        ReCaptchaWidget(string callback) => Callback = callback;

        public string Callback { get; }
        public bool Solved { get; private set; }
        public string Shown => (Solved ? "[x]" : "[ ]") + " I'm not a robot";

        /// <summary>The widget of a page that loads the reCAPTCHA script, with the callback its element names.</summary>
        public static ReCaptchaWidget? Render(string html)
        {
            if (!Regex.IsMatch(html, @"<script[^>]*src=""[^""]*/recaptcha/api\.js")) return null;
            var element = Regex.Match(html, @"<div[^>]*class=""g-recaptcha""[^>]*>");
            var callback = Regex.Match(element.Value, @"data-callback=""(\w+)""");
            return callback.Success ? new ReCaptchaWidget(callback.Groups[1].Value) : null;
        }

        public string Solve()
        {
            Solved = true;
            return Suzy.SDK.Backend.SuzyBackend.SolveCaptcha();
        }
    }
}
