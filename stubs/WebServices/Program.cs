// Stand-in for the reporting suite's web services (Authentication, Authorization, and the print
// server's Initialization and PrintServer services), served as SOAP 1.2 under
// /DalveRio/WebServices/SmartClient/Shared/. Start: dotnet run -- --urls http://127.0.0.1:8080
// Data: data/data.json (users, their stores, scheduled reports) and the PDFs beside it.
// Registrations and handed-out reports: the file named by --state (default state/state.json).
using System.ServiceModel;
using System.ServiceModel.Channels;
using DalveRio.WebServices.StandIn;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
string statePath = builder.Configuration["state"] ?? Path.Combine(builder.Environment.ContentRootPath, "state", "state.json");
builder.Services.AddSingleton(new SuiteData(dataDir, statePath));
builder.Services.AddSingleton<IAuthentication, AuthenticationService>();
builder.Services.AddSingleton<IAuthorization, AuthorizationService>();
builder.Services.AddSingleton<IInitialization, InitializationService>();
builder.Services.AddSingleton<IPrintServer, PrintServerService>();
builder.Services.AddSoapCore();

var app = builder.Build();
const string Root = "/DalveRio/WebServices/SmartClient/Shared/";
void Serve<T>(string path) => ((IApplicationBuilder)app).UseSoapEndpoint<T>(options =>
{
	options.Path = Root + path;
	options.SoapSerializer = SoapSerializer.XmlSerializer;
	options.CaseInsensitivePath = true;
	options.EncoderOptions = new[] { new SoapEncoderOptions { MessageVersion = MessageVersion.CreateVersion(EnvelopeVersion.Soap12, AddressingVersion.None) } };
});
Serve<IAuthentication>("Authentication.asmx");
Serve<IAuthorization>("Authorization.asmx");
Serve<IInitialization>("PrintServer/Initialization.asmx");
Serve<IPrintServer>("PrintServer/PrintServer.asmx");
app.Run();
