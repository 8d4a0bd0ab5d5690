#!/usr/bin/env python3
# Stand-in for every server the game calls (not the maker's servers): one loopback HTTP server,
# Python standard library only, listening on 127.0.0.1 only, making no outgoing requests.
#   CDN          GET/HEAD /<path>            files under stubs/server/cdn/ (appinfo.json, guangbo.json, affiche.json)
#   FeiDou       POST /client.thirdreg.php, /client.starts.php, /local.login.php, /client.getdata.php
#   red packet   POST /redpack/<requestType> JSON (redPackInfo, redPackRand, redPackGain, redPackDraw,
#                redPackDrawRecord, redPackReport); rewards answer "none" unless a test sets otherwise
#   log upload   POST /logupload multipart (udid, file), stored under a temp folder
#   test control GET /__control/ping; POST /__control/appinfo, /__control/redpack, /__control/feidou,
#                /__control/reset
# Usage: python3 server.py [port]   (else 8765)
import email.parser
import email.policy
import hashlib
import itertools
import json
import mimetypes
import os
import shutil
import signal
import sys
import tempfile
import threading
import time
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HOST = "127.0.0.1"
DEFAULT_PORT = 8765
CDN_ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "cdn")
APPINFO_PATH = "/block/config/android/appinfo.json"
MAX_BODY = 64 * 1024 * 1024
REDPACK_KEY = "YOUR_SIGN_KEY"
FEIDOU_KEY = "stub-feidou-key"

# Fields, in order, that make each red-packet request's md5 sign (before the key).
REDPACK_SIGN_FIELDS = {
    "redPackReport": ["gamePackage", "id", "gainOperate", "totalMoney", "gainMoney", "timestamp"],
    "redPackInfo": ["gamePackage", "id", "timestamp"],
    "redPackRand": ["gamePackage", "id", "redPackStrategy", "timestamp"],
    "redPackGain": ["gamePackage", "id", "timestamp"],
    "redPackDraw": ["alipayAccount", "amount", "gamePackage", "id", "mobilePhone", "realName", "timestamp"],
    "redPackDrawRecord": ["gamePackage", "id", "timestamp"],
}

lock = threading.Lock()
ids = itertools.count(1)
state = {}


def reset():
    state.clear()
    state.update(
        cdn={},  # url path -> bytes served instead of the file
        redpack=dict(redPackExist=False, amount=0, redPackTotal=0, drawSuccess=False),
        record=None,
        players={},  # request id -> player id
        refuse=[],  # FeiDou api names that answer an error
        accounts={},  # thirdaccount -> (uid, username, password)
        users={},  # username -> (uid, password)
    )


def md5(text):
    return hashlib.md5(text.encode("utf-8")).hexdigest()


def cs_str(value):
    # How C# string concatenation writes a JSON value.
    if value is None:
        return ""
    if isinstance(value, bool):
        return "True" if value else "False"
    return str(value)


class Handler(BaseHTTPRequestHandler):
    server_version = "StubServer/1.0"
    protocol_version = "HTTP/1.1"

    def answer(self, code, body=b"", ctype="text/plain; charset=utf-8"):
        if isinstance(body, str):
            body = body.encode("utf-8")
        elif not isinstance(body, bytes):
            body, ctype = json.dumps(body, ensure_ascii=False).encode("utf-8"), "application/json; charset=utf-8"
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def read_body(self):
        length = int(self.headers.get("Content-Length") or 0)
        if length < 0 or length > MAX_BODY:
            raise ValueError("body too large")
        return self.rfile.read(length) if length else b""

    def read_form(self, body):
        ctype = self.headers.get("Content-Type", "")
        if ctype.lower().startswith("multipart/"):
            msg = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
                b"Content-Type: " + ctype.encode("latin-1") + b"\r\n\r\n" + body)
            fields, files = {}, {}
            for part in msg.iter_parts():
                name = part.get_param("name", header="content-disposition")
                data = part.get_payload(decode=True) or b""
                if part.get_filename() is not None:
                    files[name] = (part.get_filename(), data)
                else:
                    fields[name] = data.decode("utf-8", "replace")
            return fields, files
        pairs = urllib.parse.parse_qsl(body.decode("utf-8", "replace"), keep_blank_values=True)
        return dict(pairs), {}

    def url_path(self):
        return urllib.parse.unquote(urllib.parse.urlsplit(self.path).path)

    def do_HEAD(self):
        self.do_GET()

    def do_GET(self):
        path = self.url_path()
        if path == "/__control/ping":
            return self.answer(200, "pong")
        self.serve_cdn(path)

    def serve_cdn(self, path):
        with lock:
            data = state["cdn"].get(path)
        if data is None:
            full = os.path.realpath(os.path.join(CDN_ROOT, path.lstrip("/")))
            if full.startswith(os.path.realpath(CDN_ROOT) + os.sep) and os.path.isfile(full):
                with open(full, "rb") as f:
                    data = f.read()
        if data is None:
            return self.answer(404, "not found")
        ctype = mimetypes.guess_type(path)[0] or "application/octet-stream"
        self.answer(200, data, ctype + ("; charset=utf-8" if ctype.startswith("text/") or ctype.endswith("json") else ""))

    def do_POST(self):
        path = self.url_path()
        try:
            body = self.read_body()
        except ValueError as e:
            return self.answer(413, str(e))
        if path.startswith("/__control/"):
            return self.control(path, body)
        if path.startswith("/redpack/"):
            return self.redpack(path[len("/redpack/"):], body)
        if path.endswith(".php"):
            return self.feidou(path.rsplit("/", 1)[-1], body)
        if path == "/logupload":
            return self.logupload(body)
        self.answer(404, "not found")

    def control(self, path, body):
        try:
            doc = json.loads(body.decode("utf-8")) if body else {}
        except ValueError:
            return self.answer(400, "bad json")
        with lock:
            if path == "/__control/reset":
                reset()
            elif path == "/__control/appinfo":
                state["cdn"][APPINFO_PATH] = body
            elif path == "/__control/redpack" and isinstance(doc, dict):
                state["redpack"].update((k, v) for k, v in doc.items() if k in state["redpack"])
            elif path == "/__control/feidou" and isinstance(doc, dict):
                state["refuse"] = list(doc.get("refuse", state["refuse"]))
            else:
                return self.answer(404, "unknown control")
        self.answer(200, "OK")

    def feidou(self, name, body):
        form, _ = self.read_form(body)
        with lock:
            if name in state["refuse"]:
                return self.answer(200, "ERROR:refused")
            if name == "client.getdata.php":
                if form.get("type") != "ip":
                    return self.answer(200, "ERROR:unsupported type")
                return self.answer(200, "OK:" + self.client_address[0])
            if name == "client.starts.php":
                if not form.get("gameid") or not form.get("timestamp"):
                    return self.answer(200, "ERROR:missing parameter")
                return self.answer(200, "OK:1")
            if name == "client.thirdreg.php":
                third = form.get("thirdaccount", "")
                if not third or not form.get("gameid") or not form.get("timestamp"):
                    return self.answer(200, "ERROR:missing parameter")
                if third not in state["accounts"]:
                    uid = 10000 + next(ids)
                    user, password = "fd%d" % uid, md5("%s:%s" % (third, uid))[:8]
                    state["accounts"][third] = (uid, user, password)
                    state["users"][user] = (uid, password)
                uid, user, password = state["accounts"][third]
                return self.answer(200, "OK:%d:%s:%s" % (uid, user, password))
            if name == "local.login.php":
                f = lambda k: form.get(k, "")
                sign = md5(f("timestamp") + f("username") + f("ip") + f("gameid") + f("serverid")
                           + f("password") + f("logintype") + FEIDOU_KEY)
                if sign != f("sign"):
                    return self.answer(200, "ERROR:sign error")
                account = state["users"].get(f("username"))
                if account is None or account[1] != f("password"):
                    return self.answer(200, "ERROR:wrong username or password")
                return self.answer(200, "OK:%d:%s:%s:%s:%s" % (account[0], f("username"), f("gameid"),
                                                                f("serverid"), f("timestamp")))
        self.answer(404, "ERROR:unknown api")

    def redpack(self, kind, body):
        try:
            req = json.loads(body.decode("utf-8"))
        except ValueError:
            return self.answer(400, {"error": "bad json"})
        if kind not in REDPACK_SIGN_FIELDS or not isinstance(req, dict):
            return self.answer(404, {"error": "unknown request"})
        expected = md5("".join(cs_str(req.get(k)) for k in REDPACK_SIGN_FIELDS[kind]) + REDPACK_KEY)
        if req.get("sign") != expected or not req.get("id"):
            return self.answer(403, {"error": "bad sign"})
        with lock:
            rp = state["redpack"]
            if kind == "redPackInfo":
                pid = state["players"].setdefault(req["id"], str(100000 + next(ids)))
                return self.answer(200, {"id": pid, "redPackExist": rp["redPackExist"], "redPackTotal": rp["redPackTotal"]})
            if kind == "redPackRand":
                return self.answer(200, {"redPackExist": rp["redPackExist"]})
            if kind == "redPackGain":
                gained = rp["amount"] if rp["redPackExist"] else 0
                rp["redPackTotal"] += gained
                rp["redPackExist"] = False
                return self.answer(200, {"redPackExist": False, "redPackTotal": rp["redPackTotal"], "amount": gained})
            if kind == "redPackDraw":
                amount = int(req.get("amount") or 0)
                if not (rp["drawSuccess"] and 0 < amount <= rp["redPackTotal"]):
                    return self.answer(200, {"success": False, "orderId": "", "redPackTotal": rp["redPackTotal"]})
                now = int(time.time() * 1000)
                order = "%d%04d" % (now, next(ids))
                rp["redPackTotal"] -= amount
                state["record"] = {"createTime": now, "amount": amount, "orderId": order}
                return self.answer(200, {"success": True, "orderId": order, "redPackTotal": rp["redPackTotal"]})
            if kind == "redPackDrawRecord":
                rec = state["record"]
                if rec is None:
                    return self.answer(200, {"recordExist": False, "createTime": 0, "amount": 0, "orderId": "", "completed": False})
                return self.answer(200, dict(rec, recordExist=True, completed=False))
            return self.answer(200, {"success": True})  # redPackReport: noted, credits nothing

    def logupload(self, body):
        try:
            form, files = self.read_form(body)
        except Exception:
            return self.answer(400, "bad form")
        if "file" not in files or not form.get("udid"):
            return self.answer(400, "missing udid or file")
        safe = lambda s: "".join(c if c.isalnum() or c in "-_." else "_" for c in s).lstrip(".") or "_"
        folder = os.path.join(self.server.upload_dir, safe(form["udid"]))
        os.makedirs(folder, exist_ok=True)
        name, data = files["file"]
        with open(os.path.join(folder, safe(os.path.basename(name))), "wb") as f:
            f.write(data)
        self.answer(200, "OK")


def main():
    args = [a for a in sys.argv[1:] if not a.startswith("--")]
    port = int(args[0]) if args else DEFAULT_PORT
    reset()
    server = ThreadingHTTPServer((HOST, port), Handler)
    server.daemon_threads = True
    server.block_on_close = False
    server.upload_dir = tempfile.mkdtemp(prefix="stub-server-uploads-")

    def stop(signum, frame):
        raise KeyboardInterrupt

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print("stub server listening on http://%s:%d/" % (HOST, server.server_address[1]), flush=True)
    try:
        if "--exit-with-stdin" in sys.argv:
            # a test run hands it a pipe: when that process ends, the pipe closes and the server goes too
            def watch_stdin():
                sys.stdin.read()
                os.kill(os.getpid(), signal.SIGTERM)
            threading.Thread(target=watch_stdin, daemon=True).start()
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()
        shutil.rmtree(server.upload_dir, ignore_errors=True)
        print("stub server stopped", flush=True)


if __name__ == "__main__":
    main()
