#!/usr/bin/env python3
"""Stand-in for CyneLor's licence server (the address LicenseOperatorNspCode names; point
CYNELOR_LICENSE_URL here). It answers the server check (woo_sl_action=code_version) as alive
and refuses every licence action (activate, deactivate, status-check): it holds no licence,
so every key is reported as not valid for the domain (status_code e110). It never grants one.

Start: python3 stubs/license-server/server.py [PORT]   (127.0.0.1 only; PORT 0 or none = a free
port). The first line it prints is its address, e.g. http://127.0.0.1:41234/
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

LICENCE_ACTIONS = ("activate", "deactivate", "status-check")


def answer(query):
    """Answer one request given its query parameters (the client sends them on a GET)."""
    action = query.get("woo_sl_action", [""])[0]
    if action == "code_version":
        return {"status": "success", "status_code": "s000", "message": "server alive"}
    if action in LICENCE_ACTIONS:
        key = query.get("licence_key", [""])[0]
        return {"status": "error", "status_code": "e110",
                "message": "licence key %r is not valid for this domain (stand-in server)" % key}
    return {"status": "error", "status_code": "e000", "message": "unknown action %r" % action}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        query = parse_qs(urlsplit(self.path).query)
        # the client reads "name":"value" with no space after the colon
        body = json.dumps([answer(query)], separators=(",", ":")).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 0
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("http://127.0.0.1:%d/" % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
