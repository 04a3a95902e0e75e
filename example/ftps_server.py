# The local FTP server of the README and the tests: pyftpdlib with explicit TLS (AUTH TLS), required
# on the control and data channels, as LogsManager connects.
# usage: python3 ftps_server.py HOST PORT ROOT USER PASSWORD CERTFILE (a PEM with the key and the certificate)
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import TLS_FTPHandler
from pyftpdlib.servers import FTPServer

host, port, root, user, password, certfile = sys.argv[1:]
authorizer = DummyAuthorizer()
authorizer.add_user(user, password, root, perm="elradfmw")
TLS_FTPHandler.authorizer = authorizer
TLS_FTPHandler.certfile = certfile
TLS_FTPHandler.tls_control_required = True
TLS_FTPHandler.tls_data_required = True
FTPServer((host, int(port)), TLS_FTPHandler).serve_forever()
