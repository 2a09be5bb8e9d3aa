// Stand-in for the SMS gateway the MileDor server sends its messages through: no message leaves this
// machine; each one is written to the stub's log (the console and data/logs/sms.log).
namespace MileDor.Api.Stub;

public class SmsGateway(Store store, ILogger<SmsGateway> logger)
{
    public void Send(string phoneNumber, string text)
    {
        logger.LogInformation("SMS to {PhoneNumber}: {Text}", phoneNumber, text);
        lock (store.Lock)
            File.AppendAllText(Path.Combine(store.LogsFolder, "sms.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} SMS to {phoneNumber}: {text}{Environment.NewLine}");
    }
}
