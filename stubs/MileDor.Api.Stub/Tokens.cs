// Stand-in for the MileDor backend API server (not in this repository): the JWT it signs at log-in.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.IdentityModel.Tokens;

namespace MileDor.Api.Stub;

public class Tokens(IConfiguration configuration, Store store)
{
    // Name, id, one role claim per permission number of the user's roles as they are now, and the role names.
    public string Create(JsonObject user)
    {
        var roleNames = user["Roles"]!.AsArray().Select(r => r!.GetValue<string>()).ToList();
        var permissions = store.Table("Roles").Where(r => roleNames.Contains(r["Name"]!.GetValue<string>()))
            .SelectMany(r => r["Permissions"]!.AsArray().Select(p => p!.GetValue<int>().ToString()));
        var claims = new List<Claim>
        {
            new(ClaimTypes.Name, user["UserName"]!.GetValue<string>()),
            new(ClaimTypes.NameIdentifier, user["Id"]!.GetValue<string>()),
        };
        claims.AddRange(permissions.Concat(roleNames).Distinct().Select(role => new Claim(ClaimTypes.Role, role)));

        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!));
        var token = new JwtSecurityToken(
            claims: claims,
            expires: DateTime.UtcNow.AddMinutes(configuration.GetValue("Jwt:ExpireMinutes", 120)),
            signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
        var handler = new JwtSecurityTokenHandler();
        handler.OutboundClaimTypeMap.Clear();
        return handler.WriteToken(token);
    }
}
