// Stand-in for the app's mobile API server, which cannot be had here.
MobileApi.MobileApiServer.Create(args).Run();
