/*
 * Builds the web host: controllers, Swagger with annotations, and one AppDbContext per request
 * scope, which UserService and the Permission filter (resolving it from RequestServices) then
 * share within that request.
 */
using Service.Core.Storage;
using Service.Models.AppDbContext;
using Service.Utils.ExcelDoc;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddSwaggerGen(options => options.EnableAnnotations());

builder.Services.AddScoped(_ => new AppDbContext(builder.Configuration.GetConnectionString("AppDbContext")!));
builder.Services.AddScoped<UserService>();
builder.Services.AddScoped<IExcelReportService, ExcelReportService>();

var app = builder.Build();

app.UseSwagger();
app.UseSwaggerUI();

app.MapControllers();

app.Run();

/// <summary>
/// Entry point, public so that tests can host the service.
/// </summary>
public partial class Program { }
