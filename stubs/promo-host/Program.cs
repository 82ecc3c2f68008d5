// Stand-in for the promo web server: serves the files under wwwroot/ as static files.
using Microsoft.AspNetCore.Builder;

var app = WebApplication.CreateBuilder(args).Build();
app.UseStaticFiles();
app.Run();
