// Stand-in for Google reCAPTCHA v3's api.js: grecaptcha.ready and grecaptcha.execute, with tokens
// handed out by the MileDor API stub, which also checks them.
window.grecaptcha = {
    ready: function (callback) {
        if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', callback);
        else callback();
    },
    execute: async function (siteKey, options) {
        const action = encodeURIComponent((options && options.action) || '');
        const response = await fetch('recaptcha/token?action=' + action, { method: 'POST' });
        return await response.text();
    }
};
