http://app.dinoserver.example/testweb/adver.html;http://app.dinoserver.example/testweb/adver.png;Y;web;新的恐龙来了，快去下载吧！;Y
