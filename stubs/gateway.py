#!/usr/bin/env python3
"""Stand-in for the maker's gateway and its capture web service, which cannot be had here.

Usage: gateway.py PORT FOLDER [--decline]

Listens on 127.0.0.1:PORT (0 takes a free port; the first line printed names it). A viewer's
connection sends "SERVICE_ID SESSION_ID" and gets "OK" back, or, with --decline, sees the connection
closed, as when the remote user cancels the session. An HTTP POST is the capture web service's one
call, SaveCapture: its image is stored in FOLDER as SERVICE_ID-N.jpg.
"""
import base64
import os
import socketserver
import sys
import xml.etree.ElementTree as ET

NS = "{http://tempuri.org/}"
RESPONSE = (b'<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
            b'<soap:Body><SaveCaptureResponse xmlns="http://tempuri.org/" /></soap:Body></soap:Envelope>')


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        first = self.rfile.readline().decode("latin-1").strip()
        if first.startswith("POST "):
            self.save_capture()
        elif first:
            print("session", first, "declined" if DECLINE else "started", flush=True)
            if not DECLINE:
                self.wfile.write(b"OK\n")
                self.rfile.read()  # the session lasts until the viewer closes the connection
                print("session", first, "ended", flush=True)

    def save_capture(self):
        length = 0
        while line := self.rfile.readline().decode("latin-1").strip():
            name, _, value = line.partition(":")
            if name.lower() == "content-length":
                length = int(value)
            elif name.lower() == "expect":
                self.wfile.write(b"HTTP/1.1 100 Continue\r\n\r\n")
        body = ET.fromstring(self.rfile.read(length))
        service_session_id = body.find(".//" + NS + "serviceSessionId").text
        taken = [name for name in os.listdir(FOLDER) if name.startswith(service_session_id + "-")]
        path = os.path.join(FOLDER, "%s-%d.jpg" % (service_session_id, len(taken) + 1))
        with open(path, "wb") as image:
            image.write(base64.b64decode(body.find(".//" + NS + "image").text))
        print("capture", path, flush=True)
        self.wfile.write(b"HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\n"
                         b"Content-Length: %d\r\nConnection: close\r\n\r\n%s" % (len(RESPONSE), RESPONSE))


if __name__ == "__main__":
    PORT, FOLDER, DECLINE = int(sys.argv[1]), sys.argv[2], "--decline" in sys.argv[3:]
    os.makedirs(FOLDER, exist_ok=True)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(("127.0.0.1", PORT), Handler)
    server.daemon_threads = True
    print("gateway listening on 127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()
