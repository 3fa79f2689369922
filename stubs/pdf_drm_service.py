# A plain stand-in for the PDF DRM cloud API that Form1 calls, for running the program on a
# machine that cannot reach that service. It makes no PDF and fetches nothing: it answers
# upload.php with a few lines computed from the request it received.
# Start: python3 stubs/pdf_drm_service.py PORT (listens on 127.0.0.1 only), then point the
# program at it with http_proxy=http://127.0.0.1:PORT.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl, urlsplit


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        # A proxy request carries the absolute URL; a direct one only the path.
        url = urlsplit(self.path)
        if url.path != "/app/pdfdrm/web/upload.php":
            return self.answer(404, "not found: " + url.path)
        settings = parse_qsl(url.query, keep_blank_values=True)
        values = dict(settings)
        file_type = values.get("InputFileType")
        if not file_type:
            return self.answer(400, "InputFileType is missing")
        if file_type == "WebURL" and not values.get("WebFileURL"):
            return self.answer(400, "WebFileURL is missing")
        switched_on = [name for name, value in settings if value.lower() == "on"]
        self.answer(200, "\n".join([
            "Input file type: " + file_type,
            "Input file URL: " + values.get("WebFileURL", ""),
            "Settings received: %d" % len(settings),
            "Options on: " + ", ".join(switched_on),
        ]))

    def answer(self, status, text):
        body = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
