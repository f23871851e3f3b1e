#!/usr/bin/env python3
"""Stand-in for the proxy vendor's API, which can't be had here.

python3 stubs/proxy-api.py POOLFILE PORT listens on 127.0.0.1:PORT and answers each GET with the
next ip:port line of POOLFILE, and with 404 once the pool is used up.
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

pool = [line.strip() for line in open(sys.argv[1]) if line.strip()]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if not pool:
            self.send_error(404, "pool used up")
            return
        body = pool.pop(0).encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", int(sys.argv[2])), Handler).serve_forever()
